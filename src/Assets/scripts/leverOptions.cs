/*
 * Holds a lever's setup and turns hinge state changes into button presses and releases. In the
 * editor, OnValidate rotates the object to the angle that leverMount picks from the hidden
 * directions array. The gizmo shows an arrow for the flipped setting. At runtime, leverHingeScript
 * calls switchFlickedOn or switchFlickedOff, and flipped decides whether each maps to
 * buttonPressedDown or buttonLiftedUp.
 */
using UnityEngine;
using MyBox;

public class leverOptions : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    private float[] directions;

    /// <summary>
    /// Used as an index into directions, so directions must have at least three entries to cover
    /// 0–2.
    /// </summary>
    [RangeAttribute(0,2)]
    [SerializeField]
    private int leverMount;

    [Header("Options")]
    [SerializeField]
    public bool flipped;

    buttonOptions myButtons;

    [HideInInspector]
    [SerializeField]
    public SpriteRenderer baseSprite;


    leverHingeScript myHinge;

    // Start is called before the first frame update
    void Start()
    {
        myHinge = GetComponentInChildren<leverHingeScript>();
        myButtons = GetComponent<buttonOptions>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void _flipHandle()
    {
        myHinge.flipHandle();
    }

    /// <summary>
    /// With flipped set, turning on presses the button; otherwise on lifts it. switchFlickedOff
    /// mirrors this.
    /// </summary>
    public void switchFlickedOn()
    {
        if (flipped)
        {
            myButtons.buttonPressedDown();
        }
        else
        {
            myButtons.buttonLiftedUp();
        }
    }

    public void switchFlickedOff()
    {
        if (flipped)
        {
            myButtons.buttonLiftedUp();
        }
        else
        {
            myButtons.buttonPressedDown();
        }
    }

    [ButtonMethod(ButtonMethodDrawOrder.BeforeInspector)]
    void flipSprite()
    {
        baseSprite.flipX = !baseSprite.flipX;
    }

    void OnValidate()
    {
        transform.eulerAngles = new Vector3(0, 0, directions[leverMount]);
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;

        if (flipped == false)
        {
            Gizmos.DrawIcon((transform.localPosition + Vector3.left * 1), "d_LeftArrow@2x");
        }
        else
        {
            Gizmos.DrawIcon((transform.localPosition + Vector3.right * 1), "d_RightArrow@2x");
        }
    }
}
