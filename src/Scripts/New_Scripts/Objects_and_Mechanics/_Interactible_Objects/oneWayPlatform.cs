/*
 * Drives a collapsible platform: dropping disables its edge collider and plays the flop-down
 * animation and sound, and raising re-enables the collider. floppedDown records the current state,
 * and _toggleDrop picks the opposite action. iHaveFloppedEnough is cleared on every drop and set
 * only by floppedEnough. A raise uses the "flopUp" trigger when that flag is set and
 * "raiseInstantly" otherwise. editorSwap sets the sprites, flags and collider directly, without
 * the animator.
 */
using UnityEngine;

public class oneWayPlatform : MonoBehaviour
{
    [SerializeField] private Animator myAnim;
    [SerializeField] public EdgeCollider2D myCollider;

    [SerializeField] public bool floppedDown;
    [SerializeField] public bool iHaveFloppedEnough;


    [SerializeField] private AudioSource flopDownSFX;
    [SerializeField] private AudioSource flopUpSFX;

    [SerializeField] public SpriteRenderer mySR;

    [SerializeField] private Sprite upSprite;
    [SerializeField] private Sprite downSprite;

    [SerializeField] public SpriteRenderer myWhiteSR;

    [SerializeField] private Sprite whiteUpSprite;
    [SerializeField] private Sprite whiteDownSprite;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void _toggleDrop()
    {
        if (floppedDown)
        {
            _raisePlatform();
        }
        else
        {
            _dropPlatform();
        }
    }

    public void _dropPlatform()
    {
        // The guard makes repeated drops no-ops, so triggers and sound are not fired twice.
        if (!floppedDown)
        {
            // The collider is disabled immediately, before the animation plays, so objects fall
            // through from the first frame.
            turnOffPlatform();
            iHaveFloppedEnough = false;
            floppedDown = true;
            myAnim.SetTrigger("flopDown");
            // Checking isPlaying keeps a quick drop-raise-drop from restarting a clip that is
            // still sounding.
            if (!flopDownSFX.isPlaying)
            {
                flopDownSFX.Play();
            }
        }
    }

    public void _raisePlatform()
    {
        if (floppedDown)
        {

            turnOnPlatform();
            floppedDown = false;

            // If the platform is raised before floppedEnough has run, the animator skips to the
            // raised pose with raiseInstantly.
            if (iHaveFloppedEnough)
            {
                myAnim.SetTrigger("flopUp");
            }
            else
            {
                myAnim.SetTrigger("raiseInstantly");
            }

            if (!flopUpSFX.isPlaying)
            {
                flopUpSFX.Play();
            }
        }
    }

    public void flopComplete()
    {

    }

    public void turnOffPlatform()
    {
        myCollider.enabled = false;
    }

    public void turnOnPlatform()
    {
        myCollider.enabled = true;
    }

    public void floppedEnough()
    {
        iHaveFloppedEnough = true;
    }

    /// <summary>
    /// Passing true leaves iHaveFloppedEnough set, so a later raise plays the full flopUp
    /// animation.
    /// </summary>
    public void editorSwap(bool flopDown)
    {
        if (flopDown)
        {
            mySR.sprite = downSprite;
            myWhiteSR.sprite = whiteDownSprite;
            floppedDown = true;
            iHaveFloppedEnough = true;
            myCollider.enabled = false;
        }
        else
        {
            mySR.sprite = upSprite;
            myWhiteSR.sprite = whiteUpSprite;
            floppedDown = false;
            iHaveFloppedEnough = false;
            myCollider.enabled = true;
        }

    }
}
