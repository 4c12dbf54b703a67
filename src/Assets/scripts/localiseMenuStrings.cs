using UnityEngine;

/// <summary>
/// One language's menu strings. Text is read by position, so every language must keep the same
/// order.
/// </summary>
public class localiseMenuStrings : MonoBehaviour
{
    public string[] menuItems;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
