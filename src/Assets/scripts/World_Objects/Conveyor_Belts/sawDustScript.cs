using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component adds no behaviour by itself.
/// </summary>
public class sawDustScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
