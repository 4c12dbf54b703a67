using UnityEngine;

public class electroMagnetOptions : MonoBehaviour
{
    /// <summary>
    /// Limited to 1 through 30 in the inspector.
    /// </summary>
    [SerializeField]
    [Range(1, 30)]
    int panelWidth;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
