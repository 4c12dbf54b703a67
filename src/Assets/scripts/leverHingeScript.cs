/*
 * Keeps a physics lever's hinge in step with its on/off state and reports changes to leverOptions.
 * Start picks vertical from the mount angle and takes the initial state from the flipped option.
 * Each Update applies the on or off angle limits and motor speed. It then compares leverIsOn with
 * leverIsOnChecker, so a change made by a collision or by leverTriggerScript is reported once.
 * flipHandle changes both fields together, so it moves the lever without any report.
 */
using UnityEngine;
using MyBox;

public class leverHingeScript : MonoBehaviour
{

    [SerializeField]
    BoxCollider2D myCollider;

    [SerializeField]
    HingeJoint2D myJoint;

    [SerializeField]
    public bool leverIsOn;

    [SerializeField]
    bool leverIsOnChecker;

    [SerializeField]
    Vector2 onLimits;

    [SerializeField]
    Vector2 offLimits;

    JointAngleLimits2D limits;

    [SerializeField]
    Transform leverTip;

    [SerializeField]
    CapsuleCollider2D theCharacterCollider;

    [SerializeField]
    buttonOptions buttonScript;

    [SerializeField]
    leverOptions myOptions;

    [SerializeField]
    [ReadOnly]
    bool vertical;


    private void Start()
    {
        var angle = Mathf.Round(myOptions.transform.eulerAngles.z); //whole degrees: a quarter turn may read back a hair off


        if (angle == 90)
        {
            vertical = true;
        }
        else if(angle == 270 || angle == -90)
        {
            vertical = true;
        }
        else
        {
            vertical = false;
        }


        // Both fields start equal, so the first Update reports nothing.
        if (myOptions.flipped)
        {
            leverIsOn = true;
            leverIsOnChecker = true;
        }
        else
        {
            leverIsOn = false;
            leverIsOnChecker = false;
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (leverIsOn)
        {
            limits.min = onLimits.x;
            limits.max = onLimits.y;

            myJoint.limits = limits;

            JointMotor2D myMotor = myJoint.motor;
            // On runs the motor at -100 and off runs it at +100. JointMotor2D is a struct copy, so
            // it has to be written back to myJoint.motor before it takes effect.
            myMotor.motorSpeed = -100;

            myJoint.motor = myMotor;

        }
        else
        {
            limits.min = offLimits.x;
            limits.max = offLimits.y;

            myJoint.limits = limits;

            JointMotor2D myMotor = myJoint.motor;
            myMotor.motorSpeed = 100;

            myJoint.motor = myMotor;
        }

        if (leverIsOn != leverIsOnChecker)
        {
            // The checker still holds the previous value here. Leaving the on state calls
            // switchFlickedOn, and leaving the off state calls switchFlickedOff.
            if(leverIsOnChecker == true)
            {
                myOptions.switchFlickedOn();
            }
            else
            {
                myOptions.switchFlickedOff();
            }
            leverIsOnChecker = leverIsOn;
        }
    }

    public void flipHandle()
    {
        leverIsOn = !leverIsOn;
        leverIsOnChecker = leverIsOn;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A colliding body flips the lever depending on which side of the tip it is on: vertical
        // mounts compare y and horizontal mounts compare x. For example, with a vertical lever
        // that is on, a hit from above the tip turns it off.
        if (vertical)
        {
            if (leverIsOn)
            {
                //lever is turned on

                if (collision.transform.position.y > leverTip.position.y)
                {
                    leverIsOn = false;
                }
            }
            else
            {
                //lever is turned off
                if (collision.transform.position.y < leverTip.position.y)
                {
                    leverIsOn = true;
                }
            }
        }
        else
        {
            if (leverIsOn)
            {
                if (collision.transform.position.x > leverTip.position.x)
                {
                    //set the lever onto off
                    leverIsOn = false;
                }
            }
            else
            {
                if (collision.transform.position.x < leverTip.position.x)
                {
                    leverIsOn = true;
                }
            }
        }
    }
}
