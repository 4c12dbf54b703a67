/*
 * Holds a magnet's polarity and type, and rewires its companion components when the polarity
 * flips. makeRed and makeBlue set the visible sprite, the poles layer, the tag MagnetConnection
 * attaches to, and the tag and colour flag MagnetAttraction uses. Input, or doAction on a
 * Switcher, calls changeState, which disconnects first and then enforces switchCoolDown. drawIn
 * and cancelDrawIn switch the assigned PanelFunctions on or off with matching effects.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MagnetState : MonoBehaviour
{
    [Header("State")]
    [SerializeField]
    public bool isAwake;
    [SerializeField]
    public States currentState;

    public bool drawingIn;

    public enum States
    {
        Red,
        Blue
    }

    public float currentDirection;

    [SerializeField]
    public Type magnetType = Type.Switcher;

    public enum Type
    {
        Simple,
        Switcher,
        Mighty
    }

    private void Start()
    {
        getReferences();

        // rightEffector is read whenever leftEffector is set, so both are expected to be assigned
        // together.
        if(leftEffector != null)
        {
            leftForceDefault = leftEffector.forceMagnitude;
            rightForceDefault = rightEffector.forceMagnitude;
        }
    }

    [Header("Components")]
    [SerializeField]
    private GameObject redMagnetSprite;
    [SerializeField]
    private GameObject blueMagnetSprite;
    [SerializeField]
    private PanelFunctions myEM;
    [SerializeField]
    private AreaEffector2D leftEffector;
    [SerializeField]
    private AreaEffector2D rightEffector;
    [SerializeField]
    private GameObject poles;
    private float leftForceDefault, rightForceDefault;
    [Header("Scripts")]
    private MagnetConnection magConnectScript;
    private MagnetAttraction magAttractScript;
    private MagnetJuice magJuiceScript;

    private void getReferences()
    {
        magConnectScript = GetComponent<MagnetConnection>();
        magAttractScript = GetComponent<MagnetAttraction>();
        magJuiceScript = GetComponentInChildren<MagnetJuice>();
    }

    [Header("Timings")]
    [SerializeField]
    private float switchCoolDown = 0.5f;
    private float coolDownTimer;
    private bool coolingDown;

    private void Update()
    {
        if(Time.time >= coolDownTimer)
        {
            coolingDown = false;
        }
    }

    public void OnMagnetAction(InputAction.CallbackContext context)
    {
        // Only the performed phase switches, so each press flips once rather than once per
        // callback phase.
        if (context.performed)
        {
            changeState();
        }
    }

    public void drawIn()
    {
        magJuiceScript.mightyStartDrawEffects();
        myEM._turnPanelOn();
    }

    public void cancelDrawIn()
    {
        magJuiceScript.mightyStopDrawEffects();
        myEM._turnPanelOff();
    }

    public void doAction()
    {
        //Switcher!
        if(magnetType == Type.Switcher)
        {
            changeState();
        }
    }

    public void makeRed()
    {
        //Just a quick check if we haven't got our reference yet.
        if(magConnectScript == null)
        {
            // This lookup lets makeRed and makeBlue run before Start, as when MagnetEditor flips a
            // magnet.
            getReferences();
        }

        //State
        redMagnetSprite.SetActive(true);
        blueMagnetSprite.SetActive(false);
        currentState = States.Red;

        //Physical Changes
        poles.layer = 13;

        // A red magnet attaches to "Metallic Blue" and is drawn to the "Blue Buffer Zone";
        // makeBlue mirrors this.
        magConnectScript.attatchTo = "Metallic Blue";
        magAttractScript.attractTo = "Blue Buffer Zone";
        magAttractScript.magnetIsRed = true;
    }

    public void makeBlue()
    {
        //Just a quick check if we haven't got our reference yet.
        if (magConnectScript == null)
        {
            getReferences();
        }

        //State
        redMagnetSprite.SetActive(false);
        blueMagnetSprite.SetActive(true);
        currentState = States.Blue;

        //Physial Changes
        poles.layer = 12;
        magConnectScript.attatchTo = "Metallic Red";
        magAttractScript.attractTo = "Red Buffer Zone";
        magAttractScript.magnetIsRed = false;
    }

    private void changeState()
    {
        if (!coolingDown)
        {
            if (magConnectScript.connected)
            {
                // Disconnecting first with true lets the panel react before the attach tag
                // changes.
                magConnectScript.DisconnectMagnet(true);
            }

            if (currentState == States.Red)
            {
                makeBlue();
                magJuiceScript.changeState(false, true);
            }

            else
            {
                makeRed();
                magJuiceScript.changeState(true, true);
            }

            // Further switches are ignored until switchCoolDown seconds pass; Update checks this.
            coolingDown = true;
            coolDownTimer = Time.time + switchCoolDown;
        }
    }
}
