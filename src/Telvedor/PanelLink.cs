/*
 * Tracks which object touches a panel and links to that object's attractiveBlock. touchingAnObject
 * receives the current object or null and reacts only to changes, calling onConnection or
 * onDisconnection.
 */
using UnityEngine;

public class PanelLink : MonoBehaviour
{
    [SerializeField]
    GameObject touchedObject;

    [SerializeField]
    attractiveBlock blockScript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void touchingAnObject(GameObject touched)
    {
        // Passing the same object again, including null twice, does nothing.
        if (touchedObject != touched)
        {
            if (touched == null)
            {
                Debug.Log("disconnected");
                onDisconnection();
                touchedObject = null;
                
            }
            else
            {
                Debug.Log("new connection");
                // Switching straight from one object to another stores the new block without
                // calling disconnected on the old one.
                touchedObject = touched;
                onConnection(touched);
            }
                
        }
    }
    public void onConnection(GameObject toConnect)
    {
        blockScript = toConnect.GetComponent<attractiveBlock>();
        if (blockScript != null)
        {

        }
    }
    public void onDisconnection()
    {
        if (blockScript != null)
        {
            blockScript.disconnected();
            blockScript = null;
        }
    }
}
