/*
 * Keeps a motion switch's facing consistent. flipDirection toggles pointingRight and sets both the
 * sprite mirror and the switch's flipped flag to match, so pointing right means an unmirrored
 * sprite and a flipped switch.
 */
using UnityEngine;
using MyBox;

public class motionSwitchOptions : MonoBehaviour
{
    [ReadOnly]
    [SerializeField]
    public bool pointingRight;

    [HideInInspector]
    [SerializeField]
    public SpriteRenderer mySR;

    [HideInInspector]
    [SerializeField]
    public motionSwitch mySwitch;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void flipDirection()
    {
        if (pointingRight)
        {
            pointingRight = false;

            mySR.flipX = true;
            mySwitch.flipped = false;
        }
        else
        {
            pointingRight = true;

            mySR.flipX = false;
            mySwitch.flipped = true;
        }
    }
}
