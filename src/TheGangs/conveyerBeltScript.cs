/*
 * Runs a conveyor belt whose single speed value, beltSpeed, feeds the animator, a movingBoxData
 * and a surface effector each frame, and also spins the cogs and flips the screen sprite. The
 * public _turn and _flip methods tween beltSpeed toward 0 or ±startingBeltSpeed over
 * turnOnOffTime. Each kills any running tween first so only one tween writes the speed, and each
 * completion callback snaps to the exact target. beltOn and beltFlipped record the requested
 * state.
 */
using DG.Tweening;
using UnityEngine;
using MyBox;

public class conveyerBeltScript : MonoBehaviour
{
    [Header("Stats")] public float startingBeltSpeed = 1;
    public float beltSpeed = 1;
    [ReadOnly] public float beltSize = 1;
    [SerializeField] float turnOnOffTime = .5f;
    [SerializeField] float cogMultiplier;

    [Header("State")]
    [ReadOnly] public bool beltFlipped;
    [ReadOnly] public bool beltOn = true;
    [ReadOnly] public bool startOn;

    [Header("Components")]
    [SerializeField] movingBoxData myBox;
    [SerializeField] SurfaceEffector2D mySurface;
    [SerializeField] Animator myAnim;
    [SerializeField] GameObject leftCog;
    [SerializeField] GameObject rightCog;
    [SerializeField] ConnectMe myConnector;
    [SerializeField] conveyerBeltOptions myOptions;

    [SerializeField] SpriteRenderer screen;

    [Header("Tweening")] Tween changing;

    private void Awake()
    {
        
    }

    void Start()
    {
        // At runtime the speed comes from the options component; a belt that does not start on
        // keeps startingBeltSpeed but begins at 0.
        beltSpeed = myOptions.startingSpeed;
        startingBeltSpeed = beltSpeed;

        if (!startOn)
        {
            beltSpeed = 0;
        }
        setSpeed();
    }

    void setSpeed()
    {
        myAnim.SetFloat("beltSpeed", beltSpeed);
        myBox.autoMoveSpeed = beltSpeed;
        mySurface.speed = beltSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // Called every frame so speeds written by tweens reach the animator, mover and effector.
        setSpeed();

        // Both cogs turn by beltSpeed times cogMultiplier degrees per second; e.g. speed 2,
        // multiplier 90 and 0.02 s frames subtract 3.6 degrees per frame.
        leftCog.transform.localEulerAngles = new Vector3(0,
            0,
            leftCog.transform.localEulerAngles.z - (beltSpeed * cogMultiplier) * Time.deltaTime);
        rightCog.transform.localEulerAngles = new Vector3(0,
            0,
            rightCog.transform.localEulerAngles.z - (beltSpeed * cogMultiplier) * Time.deltaTime);

        if (beltSpeed > 0)
        {
            screen.flipX = true;
        }
        else
        {
            screen.flipX = false;
        }
    }

    public void _turnBeltOn()
    {
        if (!beltOn)
        {
            beltOn = true;
            if (changing != null && changing.active)
            {
                changing.Kill();
            }


            // The target direction comes from beltFlipped, so a flip made while the belt was off
            // takes effect here.
            changing = DOTween.To(() => beltSpeed, x => beltSpeed = x, beltFlipped ? -startingBeltSpeed : startingBeltSpeed, turnOnOffTime).OnComplete(completeTurnOn);
        }
        
    }

    void completeTurnOn()
    {
        beltSpeed = beltFlipped ? -startingBeltSpeed : startingBeltSpeed;
    }


    public void _turnBeltOff()
    {
        if (beltOn)
        {
            beltOn = false;
            if (changing != null && changing.active)
            {
                changing.Kill();
            }
            changing = DOTween.To(() => beltSpeed, x => beltSpeed = x, 0, turnOnOffTime).OnComplete(completeTurnOff);
        }
        
    }

    void completeTurnOff()
    {
        beltSpeed = 0;
    }

    public void _flipBelt()
    {
        if (!beltFlipped)
        {
            beltFlipped = true;
            if (!beltOn) return; //a belt that's off keeps still and only remembers its direction

            if (changing != null && changing.active)
            {
                changing.Kill();
            }
            // E.g. with startingBeltSpeed 3 the speed slides from 3 through 0 to -3 over
            // turnOnOffTime.
            changing = DOTween.To(() => beltSpeed, x => beltSpeed = x, -startingBeltSpeed, turnOnOffTime).OnComplete(completeFlip);
        }
    }

    void completeFlip()
    {
        beltSpeed = -startingBeltSpeed;
    }
    public void _flipBeltBack()
    {
        if (beltFlipped)
        {
            beltFlipped = false;
            if (!beltOn) return; //a belt that's off keeps still and only remembers its direction

            if (changing != null && changing.active)
            {
                changing.Kill();
            }
            changing = DOTween.To(() => beltSpeed, x => beltSpeed = x, startingBeltSpeed, turnOnOffTime).OnComplete(completeFlipBack);
        }
    }

    void completeFlipBack()
    {
        beltSpeed = startingBeltSpeed;
    }

    private void OnDisable()
    {
        this.DOKill();
    }
    private void OnDestroy()
    {
        this.DOKill();
        changing.Kill();
    }
}
