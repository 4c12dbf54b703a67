/*
 * A 2D button moves along its local Y with DOTween and reports presses to a buttonOptions
 * component, in either a pressure-sensitive mode or a click mode. Objects are tracked in two
 * lists: the trigger adds allowed-layer objects to objectsOnTop, and a physics collision moves
 * such an object into objectsFromAbove only when it is above the root by more than
 * upCheckDistance. Leaving the trigger removes an object from both lists. Each frame Update
 * compares the objectsFromAbove count with last frame's count and with the last state it acted on,
 * then starts a push, click or lift tween. Each tween's completion callback calls myOptions.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MyBox;

public class buttonsScript : MonoBehaviour
{
    [Header("State")]
    public List<GameObject> objectsFromAbove;
    public List<GameObject> objectsOnTop;
    public bool iAmBeingPressed;
    /// <summary>
    /// Holds the press state Update last acted on, so tweens start only when iAmBeingPressed
    /// changes.
    /// </summary>
    bool iAmBeingPressedChecker;
    public bool buttonIsUp;
    [SerializeField, Tooltip("Float for calculating if an object has come from above")] float upCheckDistance;
    /// <summary>
    /// This frame's objectsFromAbove count; lateCount is stored at the end of Update, so next frame
    /// it holds the previous count.
    /// </summary>
    [SerializeField] float earlyCount;
    [SerializeField] float lateCount;

    [Header("Tweens")]
    [SerializeField] float pressDistance;
    [SerializeField] float clickDistance;
    [SerializeField] float pressSpeed;
    [SerializeField] float clickSpeed;
    [SerializeField] Ease clickEase;
    [SerializeField] float releaseSpeed;
    [SerializeField] Ease pressEase;
    [SerializeField] Ease secondPressEase;
    [SerializeField] float overshootFloat;
    /// <summary>
    /// The one tween moving the button; each new move kills it first so two moves never drive the
    /// transform at once.
    /// </summary>
    Tween buttonTween;

    [Header("Options")]
    public bool pressureSensitive;
    [SerializeField] LayerMask canTrigger;

    [Header("Audio")]
    [SerializeField] AudioSource pushSFX;
    [SerializeField] AudioSource releaseSFX;

    [Header("Parent")]
    [SerializeField] Transform rootPosition;
    [SerializeField] buttonOptions myOptions;
    [SerializeField] bool sideways;

    // Start is called before the first frame update
    void Start()
    {
        // A zero-length tween gives buttonTween a value before the first push or lift checks it.
        buttonTween = transform.DOLocalMoveX(0, 0);

        // Any z rotation on the root marks the button as sideways.
        if(rootPosition.eulerAngles.z!=0)
        {
            sideways = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        earlyCount = objectsFromAbove.Count;

        // An empty list clears the press in both modes.
        if (objectsFromAbove.IsNullOrEmpty())
        {
            iAmBeingPressed = false;
        }    
        else if (pressureSensitive)
        {
            iAmBeingPressed = true;
        }
        else if (earlyCount > lateCount)
        {
            iAmBeingPressed = true;
        }

        if(pressureSensitive)
        {
            //if button is pressed change depth and play sfx
            if (iAmBeingPressed != iAmBeingPressedChecker)
            {
                if (iAmBeingPressed)
                {
                    pushButtonDown();
                }
                else
                {
                    liftButtonUp();
                }
                iAmBeingPressedChecker = iAmBeingPressed;
            }
        }
        //click behavior
        else
        {
            if (iAmBeingPressed != iAmBeingPressedChecker)
            {
                if (iAmBeingPressed)
                {
                    // A button that is still up gets the full push and stays down. A button
                    // already down gets a short click that lifts it again.
                    if (buttonIsUp)
                    {
                        pushButtonDown();
                    }
                    else
                    {
                        clickButtonDown();
                    }
                }
                // Clearing both flags at once turns each click-mode press into a one-frame edge,
                // so the next arriving object can trigger again.
                iAmBeingPressed = false;
                iAmBeingPressedChecker = iAmBeingPressed;
            }
        }

        lateCount = objectsFromAbove.Count;
    }

    //IS PRESSURE SENSITIVE!!!
    void pushButtonDown()
    {
        if(buttonTween.IsActive()&&buttonTween.IsPlaying())
        {
            buttonTween.Kill();
        }
        buttonTween = transform.DOLocalMoveY(-pressDistance, pressSpeed).SetEase(pressEase).OnComplete(pushFinished);
    }

    public void pushFinished()
    {
        pushSFX.Play();
        // Notifies only on the first arrival at the bottom, not on repeated pushes while already
        // down.
        if(buttonIsUp)
        {
            myOptions.buttonPressedDown();
        }    
        buttonIsUp = false;
    }

    public void liftButtonUp()
    {
        // Click mode plays the release sound as the lift starts; pressure mode plays it in
        // liftFinished.
        if (!pressureSensitive)
        {
            releaseSFX.Play();
        }

            Ease tempEase=pressEase;
        // A click-mode lift from the down position uses secondPressEase; overshootFloat is passed
        // as the ease's overshoot amount.
        if (!pressureSensitive && !buttonIsUp)
        {
            tempEase = secondPressEase;
        }    

        if (buttonTween.IsActive()&&buttonTween.IsPlaying())
        {
            buttonTween.Kill();
        }    
        buttonTween = transform.DOLocalMoveY(0, releaseSpeed).SetEase(tempEase,overshootFloat).OnComplete(liftFinished);
    }

    public void liftFinished()
    {
        if (pressureSensitive)
        {
            releaseSFX.Play();
            // Pressure mode reports the lift only if the button had been down.
            if(!buttonIsUp)
            {
                myOptions.buttonLiftedUp();
            }    
        }
        buttonIsUp = true;
    }

    //IS CLICKABLE
    void clickButtonDown()
    {
        pushSFX.Play();
        buttonTween.Kill(); //stop the last lift
        buttonTween = transform.DOLocalMoveY(-clickDistance, clickSpeed).SetEase(clickEase).OnComplete(clickFinished);
    }

    /// <summary>
    /// buttonIsUp is still false here, so liftButtonUp picks secondPressEase. Because liftFinished
    /// reports nothing in click mode, the click is reported from this method.
    /// </summary>
    public void clickFinished()
    {
        liftButtonUp();
        //prompt button click behaviour
        myOptions.buttonLiftedUp();
    }    
    //WHATEVER IS PRESSING ON THIS BAD BOY
    public void OnTriggerEnter2D(Collider2D collision)
    {
        //if thing hit is of correct layer
        if(canTrigger == (canTrigger | (1 << collision.gameObject.layer)))
        {
            objectsOnTop.Add(collision.gameObject);
        }

    }

    //DOES THE OBJECT COME FROM ABOVE????
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (canTrigger == (canTrigger | (1 << collision.gameObject.layer)))
        {
            if (collision.transform.position.y>rootPosition.position.y+upCheckDistance)
            {
                // Requires that the object has already entered the trigger, so the trigger enter
                // must come before the collision.
                if(objectsOnTop.Contains(collision.gameObject))
                {
                    if (!objectsFromAbove.Contains(collision.gameObject))
                    {
                        objectsFromAbove.Add(collision.gameObject);
                    }                
                }    
            }
        }
    }    

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(objectsOnTop.Contains(collision.gameObject))
        {
            objectsOnTop.Remove(collision.gameObject);
        }

        if(objectsFromAbove.Contains(collision.gameObject))
        {
            objectsFromAbove.Remove(collision.gameObject);
        }
    }    
}
