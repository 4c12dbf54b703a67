/*
 * Starts a looping resetTimer at loopSpeed and passes on and off signals to connected objects and
 * wires. _loopOn toggles every non-null connection on and lights each wire. _loopOff toggles the
 * connections off and fades the wires.
 */
using UnityEngine;

public class loopBox : MonoBehaviour
{
    [Header("Event")]
    [SerializeField]
    public ConnectMe[] connectedObject;

    [SerializeField]
    bool triggerOnSceneStart;

    [Header("Wires")]
    [SerializeField]
    public linePower[] wires;


    [Header("Stats")]
    [SerializeField]
    [Range(0.01f, 0.3f)]
    float loopSpeed;


    [HideInInspector]
    [SerializeField]
    resetTimer myTimer;

    // Start is called before the first frame update
    void Start()
    {
        myTimer.animationSpeed = loopSpeed;
        myTimer.beginToLoop();

        // With triggerOnSceneStart set, each connection's startOn is inverted first. _loopOff then
        // runs immediately, toggling the connections off and fading the wires during Start.
        if (triggerOnSceneStart)
        {
            foreach (ConnectMe connection in connectedObject)
            {
                if (connection != null)
                {
                    connection.startOn = !connection.startOn;
                }
            }

            _loopOff();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void _loopOn()
    {
        foreach (ConnectMe connection in connectedObject)
        {
            // Null entries are logged and skipped, so empty array slots are allowed. Wires with
            // null slots are skipped silently.
            if (connection == null)
            {
                //Not connected to an object, so does nothing
                Debug.Log("Button is not connected to an object");
            }
            else
            {
                connection.toggleObjectOn();
            }
        }
        foreach (linePower wire in wires)
        {
            if (wire != null)
            {
                wire._lightUp();
            }
        }


    }

    public void _loopOff()
    {
        foreach (ConnectMe connection in connectedObject)
        {
            if (connection == null)
            {
                //Not connected to an object, so does nothing
                Debug.Log("Button is not connected to an object");
            }
            else
            {
                connection.toggleObjectOff();
            }
        }

        foreach (linePower wire in wires)
        {
            if (wire != null)
            {
                wire._lightFade();
            }
        }
    }
}
