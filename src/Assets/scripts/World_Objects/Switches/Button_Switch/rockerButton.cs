/*
 * Runs a two-state rocker switch. A trigger contact from an object on the canTrigger layers turns
 * it on or off, swaps its sprite, mirrors it and tells buttonOptions it was pressed down or lifted
 * up. After each press it locks until no such object lies within resetRadius, which is checked
 * every frame, so an object resting on it can't toggle it again. swap and flip change the look or
 * state without notifying buttonOptions.
 */
using UnityEngine;
using MyBox;
using UnityEngine.Experimental.Rendering.Universal;

public class rockerButton : MonoBehaviour
{

    public bool buttonIsOn;

    [SerializeField] Color onColour;
    [SerializeField] Color offColour;
    [SerializeField] Sprite onSprite;
    [SerializeField] Sprite offSprite;


    [SerializeField] LayerMask canTrigger;
    [SerializeField] public Light2D myLight;
    [SerializeField] SpriteRenderer buttonSprite;

    /// <summary>
    /// Radius of the area that must be clear of triggering objects before the next press counts.
    /// </summary>
    [SerializeField] float resetRadius;
    bool objectNearby;
    bool canPress = true;

    [SerializeField] buttonOptions optionsScript;

    [SerializeField] public bool hasOffColour;

    void Start()
    {

    }

    void Update()
    {
        // A cast with zero distance along a zero vector works as an overlap test of the circle.
        objectNearby = Physics2D.CircleCast(transform.position, resetRadius, Vector2.zero, 0, canTrigger);

        if (!objectNearby) { canPress = true; }

    }

    public void swap()
    {
        if (buttonIsOn) { turnButtonOff(); }
        else { turnButtonOn(); }
    }

    /// <summary>
    /// Shows the opposite sprite and then exchanges onSprite and offSprite, so later turns use the
    /// swapped pair; buttonIsOn itself is unchanged.
    /// </summary>
    public void flip()
    {
        if (buttonIsOn)
        {
            buttonSprite.sprite = offSprite;
        }
        else
        {
            buttonSprite.sprite = onSprite;
        }

        Sprite tempSprite = onSprite;
        onSprite = offSprite;
        offSprite = tempSprite;

        // Negating x mirrors the button, and y is forced back to 1 whatever it was.
        transform.localScale = new Vector3(-transform.localScale.x, 1);

    }

    /// <summary>
    /// Switching hasOffColour also sets the light to match it, but the tint is only updated on the
    /// next on or off change.
    /// </summary>
    public void toggle()
    {
        if (hasOffColour)
        {
            hasOffColour = false;
            myLight.enabled = false;

        }
        else
        {
            hasOffColour = true;
            myLight.enabled = true;
        }
    }

    void turnButtonOn()
    {
        buttonSprite.sprite = onSprite;
        buttonIsOn = true;

        // Without hasOffColour the tint and light are left alone; with it the light stays lit only
        // while the button is off.
        if (hasOffColour)
        {
            buttonSprite.color = onColour;
            myLight.enabled = false;

        }
        transform.localScale = new Vector3(-transform.localScale.x, 1);

    }
    void turnButtonOff()
    {
        buttonSprite.sprite = offSprite;
        buttonIsOn = false;
        if (hasOffColour)
        {
            buttonSprite.color = offColour;
            myLight.enabled = true;
        }
        transform.localScale = new Vector3(-transform.localScale.x, 1);

    }

    public void buttonPressed(GameObject collidingObject)
    {
        if (IsInLayerMask(collidingObject, canTrigger) && canPress)
        {
            if (!buttonIsOn)
            {
                turnButtonOn();
                optionsScript.buttonPressedDown();
            }
            else
            {
                turnButtonOff();
                optionsScript.buttonLiftedUp();
            }

            // Locks the button until Update sees the reset circle clear again.
            canPress = false;
        }


    }

    public bool IsInLayerMask(GameObject obj, LayerMask layerMask)
    {
        // Example: an object on layer 8 gives the bit 1 << 8 = 256, and it counts only if that bit
        // is set in the mask.
        return ((layerMask.value & (1 << obj.layer)) > 0);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        buttonPressed(collision.gameObject);
    }

    private void OnDrawGizmos()
    {
        if (objectNearby)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireSphere(transform.position, resetRadius);
    }
}
