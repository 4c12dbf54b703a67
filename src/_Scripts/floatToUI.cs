using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the text to change and the bolt script to watch.
/// </summary>
public class floatToUI : MonoBehaviour
{
    [SerializeField]
    Text textToChange;

    [SerializeField]
    movingBoxBolt scriptToWatch;

    //----------

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
