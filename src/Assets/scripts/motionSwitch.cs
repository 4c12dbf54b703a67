/*
 * Detects a character passing through a gate from one side to the other, and switches a button and
 * a light by the direction of travel. Every frame, three overlap tests check a centre box and two
 * side boxes offset by boxOffset. Entering the centre from a side arms that direction, and a side
 * box occupied without the centre clears it. Reaching the far side completes a pass, which calls
 * turnGateOn or turnGateOff; flipped swaps which direction does which.
 */
using UnityEngine;

public class motionSwitch : MonoBehaviour
{
    [SerializeField]
    bool toggledOn;

    [SerializeField]
    buttonOptions myButton;

    [SerializeField]
    Transform parentTransform;

    [SerializeField]
    Vector3 boxOffset;

    [SerializeField]
    Vector2 boxSize;

    [SerializeField]
    Vector2 centreBoxSize;

    [SerializeField]
    bool characterLeft;

    [SerializeField]
    bool characterMiddle;

    [SerializeField]
    bool characterRight;

    [SerializeField]
    LayerMask characterLayer;

    [SerializeField]
    bool hasPassedMiddle;

    [SerializeField]
    bool goingRight;

    [SerializeField]
    bool goingLeft;

    [SerializeField]
    testingLight myLight;

    [SerializeField]
    public bool hasGoneThrough;

    [SerializeField]
    public bool hasGoneThroughLeft;

    [SerializeField]
    public bool hasGoneThroughRight;

    bool hasGoneThroughChecker;

    [SerializeField]
    public bool flipped;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A cast with zero distance in direction Vector2.zero only tests overlap at the start
        // position. The returned hit converts to true when anything was found.
        characterMiddle = Physics2D.BoxCast(parentTransform.position, centreBoxSize, 0, Vector2.zero, 0, characterLayer);
        characterLeft = Physics2D.BoxCast(parentTransform.position - boxOffset, boxSize, 0, Vector2.zero, 0, characterLayer);
        characterRight = Physics2D.BoxCast(parentTransform.position + boxOffset, boxSize, 0, Vector2.zero, 0, characterLayer);


        // Example, walking right: a frame with the left and centre boxes both occupied sets
        // goingRight. A later frame with centre and right both occupied also sets goingLeft, but
        // then meets the goingRight check below and completes the pass to the right. Stepping back
        // to the left box alone before that clears goingRight.
        if(characterLeft && characterMiddle)
        {
            hasPassedMiddle = true;
            goingRight = true;
        }

        if(characterRight && characterMiddle)
        {
            hasPassedMiddle = true;
            goingLeft = true;
        }


        if(characterLeft && !characterMiddle)
        {
            hasPassedMiddle = false;
            goingRight = false;
        }

        if (characterRight && !characterMiddle)
        {
            hasPassedMiddle = false;
            goingLeft = false;
        }


        // A pass completes on the first frame the far side box is occupied while still armed, even
        // while the centre is occupied. The flags are then reset, so one pass reports once.
        if (characterLeft && hasPassedMiddle && goingLeft)
        {
            hasGoneThrough = true;
            hasGoneThroughLeft = true;
            goingLeft = false;
            hasPassedMiddle = false;
        }

        if (characterRight && hasPassedMiddle && goingRight)
        {
            hasGoneThrough = true;
            hasGoneThroughRight = true;
            goingRight = false;
            hasPassedMiddle = false;
        }
        
        // hasGoneThroughChecker is never set true, so this runs on every completed pass and clears
        // hasGoneThrough afterwards.
        if(hasGoneThrough != hasGoneThroughChecker)
        {
            if (hasGoneThrough == true)
            {
                Debug.Log("Right: " + hasGoneThroughRight.ToString());
                Debug.Log("Left: " + hasGoneThroughLeft.ToString());

                // A right pass takes priority if both flags are set. flipped swaps whether that
                // direction turns the gate on or off.
                if (hasGoneThroughRight)
                {
                    if(flipped == true)
                    {
                        turnGateOn();
                    }
                    else
                    {
                        turnGateOff();
                    }
                    hasGoneThroughRight = false;
                }
                else if (hasGoneThroughLeft)
                {
                    if (flipped == true)
                    {
                        turnGateOff();
                    }
                    else
                    {
                        turnGateOn();
                    }
                    hasGoneThroughLeft = false;
                }
                hasGoneThrough = false;
                hasGoneThroughChecker = false;
            }
        }


        if (characterLeft && characterMiddle && characterRight)
        {
            Debug.Log("Critical motion detector error - player is in three boxes at once");
        }
    }

    /// <summary>
    /// When flipped, the light shows the opposite of the button: pressing turns the light off.
    /// </summary>
    void turnGateOn()
    {
        myButton.buttonPressedDown();
        if (flipped)
        {
            myLight._turnLightOff();
        }
        else
        {
            myLight._turnLightOn();
        }
    }

    void turnGateOff()
    {
        myButton.buttonLiftedUp();
        if (flipped)
        {
            myLight._turnLightOn();
        }
        else
        {
            myLight._turnLightOff();
        }
    }

    private void OnDrawGizmos()
    {
        if (characterLeft)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireCube(parentTransform.position - boxOffset, boxSize);


        if (characterRight)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireCube(parentTransform.position + boxOffset, boxSize);


        if (characterMiddle)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireCube(parentTransform.position, centreBoxSize);
    }
}
