/*
 * Links a child resetTimer with either a laser orb or a button. receiveLaser sets the timer's
 * counting direction, and timerHasHitOne and timerHasHitZero report back to whichever of the two
 * is set. Animation speed is the reciprocal of timeBeforeReset, e.g. 10 seconds gives 0.1.
 */
using UnityEngine;
using MyBox;
using UnityEngine.Events;

public class resetBox : MonoBehaviour
{

    [Header("Speed")]

    [SerializeField] [Range(1, 30)] private float timeBeforeReset;
    private resetTimer myTimer;

    private buttonOptions toReset;

    private laserReceiveOrb laserToReceive;

    // Start is called before the first frame update
    void Start()
    {
        myTimer = GetComponentInChildren<resetTimer>();
        myTimer.animationSpeed = 1/timeBeforeReset;
    }


    /// <summary>
    /// Overwrites the stored orb on every call, so callbacks go to the most recent sender.
    /// </summary>
    public void receiveLaser(laserReceiveOrb incomingLaser, bool countUp)
    {

        laserToReceive = incomingLaser;


        if (countUp)
        {
            startCountingUpToOne();
        }
        else
        {
            startCountingDownToZero();
        }
    }

    /// <summary>
    /// Both parameters are ignored; the timer starts full and counting up, with only the zero
    /// trigger armed.
    /// </summary>
    public void startFullLaser(laserReceiveOrb incomingLaser, bool countUp)
    {
        myTimer.progress = 1;
        myTimer.countingUp = true;
        myTimer.canTriggerFull = false;
        myTimer.canTriggerZero = true;
    }

    public void _beginResetProcess(buttonOptions incomingButton)
    {
        // A null button keeps the previously stored one, and the countdown still starts.
        if (incomingButton != null)
        {
            toReset = incomingButton;
        }
        
        myTimer.countDownFromOne();
    }

    public void startCountingUpToOne()
    {
        myTimer.countingUp = true;
    }

    public void startCountingDownToZero()
    {
        myTimer.countingUp = false;
    }

    public void timerHasHitZero()
    {
        if (laserToReceive)
        {
            Debug.Log("receiver fully off laser");
            laserToReceive.ReceiverFullyOff();
        }

        // On zero the button first fires its off events, then lifts.
        if (toReset != null)
        {
            toReset.triggerOffEvents();
            toReset._liftButtonUp();
        }
    }

    public void timerHasHitOne()
    {
        if (laserToReceive)
        {
            laserToReceive.ReceiverSuccesfullyTriggered();
        }
    }

    public void _cancelReset()
    {
        myTimer.cancelReset();
    }


}
