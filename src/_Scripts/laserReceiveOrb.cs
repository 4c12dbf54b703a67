/*
 * Receives a laser and acts on it. invokeHitEvent and invokeOffEvent are the entry points: they
 * pass the hit or loss to a resetBox when one is assigned, and otherwise act at once. Acting fires
 * either the manually assigned UnityEvents or switches each connected object and wire. startOn
 * reverses the direction, so a receiver can switch things off when hit. In the editor it turns the
 * stand from a direction index and draws magenta lines to connected objects.
 */
using UnityEngine;
using MyBox;
using UnityEngine.Events;

public class laserReceiveOrb : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    Transform stand;

    [HideInInspector]
    [SerializeField]
    float[] directions;

    [Header("Set-up")]
    [SerializeField]
    [Range(0, 3)]
    int standDirection;
    [SerializeField]
    bool startOn;

    /// <summary>
    /// A one-shot flag: the first hit on a startOn receiver clears it and skips the normal hit
    /// handling. Nothing in this class sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool startOnOver = true;

    [Header("Connections")]
    [SerializeField]
    public ConnectMe[] connectedObject;

    [Header("Wires")]
    [SerializeField]
    public linePower[] wires;

    [Header("Receiver Box")]
    [SerializeField]
    resetBox laserReceiverBox;

    laserReceiveScript childScript;

    [Header("Manual Events")]
    [SerializeField]
    bool manuallyAssignEvents;

    [ConditionalField(nameof(manuallyAssignEvents))]
    [SerializeField]
    UnityEvent onReceiverHit = new UnityEvent();

    [ConditionalField(nameof(manuallyAssignEvents))]
    [SerializeField]
    UnityEvent onReceiverIgnored = new UnityEvent();

    //----------

    // Start is called before the first frame update
    void Start()
    {
        childScript = GetComponentInChildren<laserReceiveScript>();
    }

    public void invokeHitEvent()
    {
        // First hit with startOn set: if a box is assigned it is told to start fully lit via
        // startFullLaser; with no box, this first hit does nothing further. Later hits take the
        // else branch.
        if (startOn == true && startOnOver == true)
        {
            startOnOver = false;

            if (laserReceiverBox != null)
            {
                laserReceiverBox.startFullLaser(this, true);
            }
        }

        else
        {
            if (laserReceiverBox != null)
            {
                laserReceiverBox.receiveLaser(this, true);
            }
            else
            {
                ReceiverSuccesfullyTriggered();
            }

        }
    }

    public void invokeOffEvent()
    {
        if (laserReceiverBox != null)
        {
            laserReceiverBox.receiveLaser(this, false);
        }
        else
        {
            ReceiverFullyOff();
        }
    }

    public void ReceiverSuccesfullyTriggered()
    {
        // With manual events on, connectedObject and wires are not touched at all.
        if (manuallyAssignEvents == true)
        {
            onReceiverHit?.Invoke();
        }
        else
        {
            foreach (ConnectMe cM in connectedObject)
            {
                if (cM == null) continue; //an empty slot
                // With startOn true, a hit switches connected objects off and fades wires.
                // ReceiverFullyOff does the opposite for each case, so the two stay mirror images.
                if (startOn == true)
                {
                    cM.toggleObjectOff();
                }
                else
                {
                    cM.toggleObjectOn();
                }
            }

            foreach (linePower wire in wires)
            {
                // Empty wire slots are skipped, as empty connection slots are above.
                if (wire != null)
                {
                    if (startOn == true)
                    {
                        wire._lightFade();
                    }
                    else
                    {
                        wire._lightUp();
                    }
                }
            }
        }

    }

    public void ReceiverFullyOff()
    {
        Debug.Log("Receiver off");

        // The off path uses the second UnityEvent, so the hit and off actions can be assigned
        // separately.
        if (manuallyAssignEvents == true)
        {
            onReceiverIgnored?.Invoke();
        }
        else
        {
            foreach (ConnectMe cM in connectedObject)
            {
                if (cM == null) continue; //an empty slot
                if (startOn == true)
                {
                    cM.toggleObjectOn();
                }
                else
                {
                    cM.toggleObjectOff();
                }
            }

            foreach (linePower wire in wires)
            {
                if (wire != null)
                {
                    if (startOn == true)
                    {
                        wire._lightUp();
                    }
                    else
                    {
                        wire._lightFade();
                    }
                }
            }
        }
    }


    private void OnValidate()
    {
         // stand must be assigned and directions must hold at least four entries for the 0–3
         // index, since this runs on every inspector change.
         stand.transform.eulerAngles = new Vector3(0, 0, directions[standDirection]);
    }

    private void OnDrawGizmos()
    {
        // MyBox's IsNullOrEmpty covers both a null array and one with zero length before the loop.
        if (connectedObject.IsNullOrEmpty() == false)
        {
            foreach (ConnectMe connectScript in connectedObject)
            {
                // A Unity object converts to false when unassigned or destroyed, so only live
                // connections get a line.
                if (connectScript)
                {
                    Gizmos.color = Color.magenta;
                    Gizmos.DrawLine(transform.position, connectScript.transform.position);
                }
            }
        }        
    }
}
