/*
 * Routes a button's press and release to the objects it controls. buttonPressedDown and
 * buttonLiftedUp fire either the manually assigned UnityEvents or each ConnectMe's toggle. They
 * light or fade every wire, and they start or cancel the optional resetBox, which is handed this
 * component. _liftButtonUp resets whichever control type Start found on this object or its
 * children, and OnDrawGizmos draws lines to the connected objects.
 */
using UnityEngine;
using MyBox;
using UnityEngine.Events;

[SelectionBase]
public class buttonOptions : MonoBehaviour
{
    [Header("Connections")]
    [SerializeField] public ConnectMe[] connectedObject;

    [Header("Wires")]
    [SerializeField] public linePower[] wires;

    [Header("Reset Box")]
    [SerializeField] public resetBox myResetBox; 

    [Header("Manual Control")]
    [SerializeField] bool assignEventsManually;
    /// <summary>
    /// Used instead of connectedObject when assignEventsManually is on. The wires are driven either
    /// way.
    /// </summary>
    [ConditionalField("assignEventsManually")][SerializeField] UnityEvent onButtonPressed = new UnityEvent();
    [ConditionalField("assignEventsManually")][SerializeField] UnityEvent onButtonReset = new UnityEvent();


    buttonsScript myButton;
    leverHingeScript myLever;
    spinBladeScript mySpinner;
    touchSwitchOptions myTouchSwitch;


    void Start()
    {
        myButton = GetComponentInChildren<buttonsScript>();
        myLever = GetComponentInChildren<leverHingeScript>();
        mySpinner = GetComponentInChildren<spinBladeScript>();
        myTouchSwitch = GetComponent<touchSwitchOptions>();
    }


    private void OnValidate()
    {
    }




    public void triggerOnEvents()
    {
        if (assignEventsManually == true)
        {
            onButtonPressed?.Invoke();
        }

        else
        {
            foreach (ConnectMe i in connectedObject)
            {
                // A null slot is logged and skipped, so the remaining connected objects still
                // toggle.
                if (i == null)
                {
                    Debug.Log("Button is not connected to an object");
                }
                else
                {
                    i.toggleObjectOn();
                }
            }
        }
        // Wires light even when the events are assigned manually.
        foreach (linePower i in wires)
        {
            if (i != null)
            {
                i._lightUp();
            }
        }
    }

    public void triggerOffEvents()
    {
        if (assignEventsManually == true)
        {
            onButtonReset?.Invoke();
        }

        else
        {
            foreach (ConnectMe i in connectedObject)
            {
                if (i == null)
                {
                    Debug.Log("Button is not connected to an object");
                }
                else
                {
                    i.toggleObjectOff();
                }
            }
        }
        foreach (linePower i in wires)
        {
            if (i != null)
            {
                i._lightFade();
            }
        }
    }

    public void buttonPressedDown()
    {
        triggerOnEvents();
        if (myResetBox != null)
        {
            // Pressing starts the reset box's process, and lifting cancels it.
            myResetBox._beginResetProcess(this);
        }
    }

    public void buttonLiftedUp()
    {
        triggerOffEvents();
        if (myResetBox != null)
        {
            myResetBox._cancelReset();
        }
    }

    public void _liftButtonUp()
    {
        // Checks run in the order button, lever, spinner, touch switch, and only the first control
        // found is reset.
        if (myButton != null)
        {
            myButton.liftButtonUp();
        }

        else if (myLever != null)
        {
            myLever.flipHandle();
        }

        else if (mySpinner != null)
        {
            mySpinner.resetMe();
        }

        else if (myTouchSwitch != null)
        {
            myTouchSwitch._resetMe();
        }

        else
        {
            Debug.Log("This button cannot be reset by code");
        }
    }

    private void OnDrawGizmos()
    {
        if (!connectedObject.IsNullOrEmpty())
        {
            foreach (ConnectMe i in connectedObject)
            {
                // Unity's object truth test skips empty or destroyed slots.
                if (i)
                {
                    Gizmos.color = Color.magenta;
                    Gizmos.DrawLine(transform.position, i.transform.position);
                }
            }
        }
    }
}
