/*
 * Sets a lever hinge's on/off state from which side an object on the manualTrigger layers enters
 * this trigger. Start reads the mount angle from leverOptions to decide whether the lever stands
 * vertical and which wall it is on. The trigger handler then compares y positions for vertical
 * mounts or x positions otherwise. It writes leverIsOn on the hinge, whose own Update applies the
 * change.
 */
using UnityEngine;

public class leverTriggerScript : MonoBehaviour
{

    [SerializeField]
    leverHingeScript hingeScript;

    [SerializeField]
    leverOptions myOptions;

    [SerializeField]
    bool onRightWall;

    [SerializeField]
    bool vertical;

    [SerializeField]
    bool flipped;

    [SerializeField]
    LayerMask manualTrigger;


    // Start is called before the first frame update
    void Start()
    {
        flipped = myOptions.flipped;
        var angle = Mathf.Round(myOptions.transform.eulerAngles.z); //whole degrees: a quarter turn may read back a hair off
        // Example: a mount rotated to 90 counts as vertical on the right wall, and 270 counts as
        // vertical on the left wall. Anything else, such as 0 or 180, is treated as horizontal.
        if (angle == 90)
        {
            vertical = true;
            onRightWall = true;
        }
        else if (angle == 270 || angle == -90)
        {
            vertical = true;
            onRightWall = false;
        }
        else
        {
            vertical = false;
            onRightWall = false;
        }
    }


    /// <summary>
    /// On the right wall, an entry from below turns the lever on; on the left wall, it turns the
    /// lever off. Each branch writes only when the value would actually change.
    /// </summary>
    void cameFromBelow()
    {
        //turns on and off according to direction
        if (onRightWall)
        {
            if (hingeScript.leverIsOn == false)
            {
                hingeScript.leverIsOn = true;
            }
        }
        else
        {
            if (hingeScript.leverIsOn == true)
            {
                hingeScript.leverIsOn = false;
            }
        }
    }

    void cameFromAbove()
    {
        //turns on and off according to direction
        if (onRightWall)
        {
            if (hingeScript.leverIsOn == true)
            {
                hingeScript.leverIsOn = false;
            }
        }
        else
        {
            if (hingeScript.leverIsOn == false)
            {
                hingeScript.leverIsOn = true;
            }
        }
    }

    /// <summary>
    /// For horizontal mounts, an entry from the left turns the lever on. An entry exactly level
    /// with the trigger's x also lands here, because only a strictly greater x counts as the right.
    /// </summary>
    void cameFromTheLeft()
    {
        if (hingeScript.leverIsOn == false)
        {
            hingeScript.leverIsOn = true;
        }
    }

    void cameFromTheRight()
    {
        if (hingeScript.leverIsOn == true)
        {
            hingeScript.leverIsOn = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsInLayerMask(collision.gameObject, manualTrigger))
        {
            Debug.Log("Manually triggered!");
            if (vertical)
            {
                //gate is standing
                if (collision.transform.position.y < transform.position.y)
                {
                    //came from below
                    cameFromBelow();
                }
                else
                {
                    //came from Above
                    cameFromAbove();
                }
            }
            else
            {
                //gates is horizontal

                if (collision.transform.position.x > transform.position.x)
                {
                    //came from the right
                    cameFromTheRight();
                }
                else
                {
                    cameFromTheLeft();
                }
            }
        }
    }


    bool IsInLayerMask(GameObject obj, LayerMask layerMask)
    {
        // Shifts 1 by the object's layer index to get its bit. For example, layer 6 gives 64, and
        // the object matches when that bit is set in the mask.
        return ((layerMask.value & (1 << obj.layer)) > 0);
    }
}
