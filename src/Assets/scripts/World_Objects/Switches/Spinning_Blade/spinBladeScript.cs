/*
 * Runs a physics-driven blade switch that points either up or down. When knocked out of its
 * current angle band it starts a flip: going down lights the light and presses buttonOptions, and
 * going up does the reverse. The flip ends once the z angle enters the matching spunProof range.
 * Start picks vertical or sideways bands from the starting rotation. resetMe instead tweens the
 * Rigidbody2D to a fixed angle, and the state logic is suspended until that tween completes.
 */
using UnityEngine;
using MyBox;
using DG.Tweening;

public class spinBladeScript : MonoBehaviour
{

    [Header("Directions")]
    [SerializeField] float upOffSet;
    [SerializeField] public Direction targetDirection;
    private Vector2 targetVector;
    private Vector2 direction;

    [Header("Components")]
    Rigidbody2D rb;
    [SerializeField] buttonOptions myButtons;
    [SerializeField] testingLight myLight;

    [Header("States")]
    [SerializeField] bool forceAngle;
    [SerializeField] bool pointingUp, flipping;
    [SerializeField] public bool sideways;
    [SerializeField] bool resetting;


    [Header("Stats")]
    [ReadOnlyAttribute]
    [SerializeField] float rotateSpeed;
    [SerializeField] float rotateSpeedNormal;
    [SerializeField] float rotateSpeedFlipping;
    [SerializeField] float resetSpeed;
    [SerializeField] float normalMass;
    [SerializeField] float flippingMass;



    /// <summary>
    /// Copied in Start from verticalLimits or sideLimits: x and y bound the up band, z and w the
    /// down band, in z degrees from 0 to 360.
    /// </summary>
    [Header("Limits")]
    Vector4 limits;
    /// <summary>
    /// Copied the same way from VerticalSpunProof or sideSpunProof: the ranges that end a flip, x
    /// and y for arriving up and z and w for arriving down.
    /// </summary>
    Vector4 spunProof;

    [SerializeField] Vector4 verticalLimits;
    [SerializeField] Vector4 VerticalSpunProof;

    [SerializeField] Vector4 sideLimits;
    [SerializeField] Vector4 sideSpunProof;

    /// <summary>
    /// Target angles for resetMe: x is down and y is up for vertical blades, z and w the same for
    /// sideways ones.
    /// </summary>
    [SerializeField] Vector4 resetAngles;


    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
    }
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        // Any non-zero starting z counts as sideways, and this is decided only once, so later
        // rotation never changes the chosen bands.
        if (transform.eulerAngles.z != 0)
        {
            sideways = true;
        }
        else
        {
            sideways = false;
        }

        if (sideways == false)
        {
            limits = verticalLimits;
            spunProof = VerticalSpunProof;
        }
        else
        {
            limits = sideLimits;
            spunProof = sideSpunProof;
        }
    }

    void Update()
    {
     
        // While a reset tween turns the body, skipping everything else keeps the moving angle from
        // being read as a knock and starting a flip.
        if (resetting)
        {
            rb.mass = flippingMass;
            return;
        }

        // forceAngle is only set from the inspector here. When it is on, the blade steers toward
        // the target with the same cross-product rule: angular velocity is the negated cross z
        // times rotateSpeed.
        if (forceAngle)
        {
            calculateTarget();
            direction = targetVector - (Vector2)transform.position;
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
            rb.angularVelocity = -rotateAmount * rotateSpeed;
        }

        if (flipping) //if it is currently flipping
        {
            rotateSpeed = rotateSpeedFlipping;
            rb.mass = flippingMass;

            if (pointingUp == true) //if it was up
            {
                // A flip from up ends when z lies strictly inside spunProof.z to spunProof.w, and
                // the blade then counts as pointing down.
                if (transform.eulerAngles.z > spunProof.z && transform.eulerAngles.z < spunProof.w)//if your actual angle is within the polarised range
                {
                    flipping = false;
                    pointingUp = false;
                  
                }
            }
            else if (sideways == true)//if it was sideways
            {

                // The sideways up range is a plain interval, unlike the vertical one below.
                if (transform.eulerAngles.z > spunProof.x && transform.eulerAngles.z < spunProof.y)//if your actual angle is within the polarised range
                {

                    flipping = false;
                    pointingUp = true;
                }

            }
            else
            {
                // The vertical up range wraps through 0, so it is tested as below x or above y;
                // with x 20 and y 340, a z of 350 ends the flip.
                if (transform.eulerAngles.z < spunProof.x || transform.eulerAngles.z > spunProof.y)
                {
                    flipping = false;
                    pointingUp = true;
                }
            }

        }
        else // if it is not flipping
        { 
            // Light mass and normal speed apply only while resting; any flip or reset switches to
            // flippingMass.
            rotateSpeed = rotateSpeedNormal;
            rb.mass = normalMass;

            if (pointingUp)// if the blade is up and not flipping
            {
                if (sideways == true)
                {
                    // While pointing up, staying inside the sideways up band keeps the target up,
                    // and leaving it starts a flip down, lighting the light and pressing
                    // buttonOptions.
                    if (transform.eulerAngles.z > limits.x && transform.eulerAngles.z < limits.y)
                    {
                        targetDirection = Direction.Up;
                    }
                    else
                    {
                        if (!flipping)
                        {
                            targetDirection = Direction.Down;
                            flipping = true;
                            triggerOn();

                        }
                    }

                }
                else
                {

                    // The vertical up band wraps around 0: with limits.x 45 and y 315, angles of
                    // 10 or 350 stay up, while 90 starts a flip down.
                    if (transform.eulerAngles.z < limits.x || transform.eulerAngles.z > limits.y)
                    {
                        targetDirection = Direction.Up;
                    }
                    else
                    {
                        if (!flipping)
                        {
                            targetDirection = Direction.Down;
                            flipping = true;
                            triggerOn();


                        }
                    }

                }
            }
            else if (!pointingUp)//if its flipping around and pointing down just chase the target
            {
                // While pointing down, the blade rests inside the down band; leaving it starts a
                // flip back up and releases buttonOptions.
                if (transform.eulerAngles.z > limits.z && transform.eulerAngles.z < limits.w)//if object is within limits
                {
                    targetDirection = Direction.Down;
                }
                else
                {
                    if (!flipping)
                    {
                        targetDirection = Direction.Up;
                        flipping = true;
                        triggerOff();
                    }

                }
            }
           



        }

    }

    public void resetMe()
    {

        // Flips to the opposite state by tween instead of by physics.
        if (pointingUp)
        {
            _forceFlipDown();
        }
        else
        {

            _forceFlipUp();
        }
    }

    public void _forceFlipDown()
    {
        // Only the light changes here; buttonOptions is not pressed, unlike in triggerOn.
        myLight._turnLightOn();
        resetting = true;
        // SetSpeedBased makes resetSpeed a rate rather than a duration, so a blade further from
        // the target angle takes longer to get there.
        if (sideways)
        { rb.DORotate(resetAngles.z, resetSpeed).SetSpeedBased(true).OnComplete(forceFlipDownComplete); }
        else
        {
            rb.DORotate(resetAngles.x, resetSpeed).SetSpeedBased(true).OnComplete(forceFlipDownComplete);
        }
    }

    void forceFlipDownComplete()
    {
        resetting = false;
        // Sets the resting state so the next Update checks the down band; flipping keeps whatever
        // value it had.
        targetDirection = Direction.Down;
        pointingUp = false;
    }

    public void _forceFlipUp()
    {             
        myLight._turnLightOff();
        resetting = true;
        if (sideways)
        { rb.DORotate(resetAngles.w, resetSpeed).SetSpeedBased(true).OnComplete(forceFlipUpComplete); }
        else
        {
            rb.DORotate(resetAngles.y, resetSpeed).SetSpeedBased(true).OnComplete(forceFlipUpComplete);
        }
    }

    void forceFlipUpComplete()
    {
        resetting = false;
        // Sets the resting state so the next Update checks the up band.
        targetDirection = Direction.Up;
        pointingUp = true;
    }

    void triggerOn()
    {

        myLight._turnLightOn();
        myButtons.buttonPressedDown();

    }
    void triggerOff()
    {

        myLight._turnLightOff();
        myButtons.buttonLiftedUp();

    }

    void calculateTarget()
    {
        // Sideways blades take up as -x and down as +x, so their steering targets lie on the
        // horizontal.
        if (targetDirection == Direction.Up)
        {
            if (sideways) { targetVector = new Vector3(transform.position.x - upOffSet, transform.position.y); }
            else targetVector = new Vector3(transform.position.x, transform.position.y + upOffSet);
        }
        else if (targetDirection == Direction.Down)
        {
            if (sideways) { targetVector = new Vector3(transform.position.x + upOffSet, transform.position.y); }
            else targetVector = new Vector3(transform.position.x, transform.position.y - upOffSet);

        }
        else if (targetDirection == Direction.Left)
        {
            targetVector = new Vector3(transform.position.x - upOffSet, transform.position.y);
        }
        else if (targetDirection == Direction.Right)
        {
            targetVector = new Vector3(transform.position.x + upOffSet, transform.position.y);
        }
    }
    private void OnDrawGizmos()
    {

    }
}
