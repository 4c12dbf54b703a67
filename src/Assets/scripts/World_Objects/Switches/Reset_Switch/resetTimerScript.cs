/*
 * Runs a timed count in either direction. Each start kills any running tween, starts the matching
 * sweep on the child resetTimerAnimator and uses a DOTween lasting timeBeforeReset seconds as the
 * timer. When the timer finishes, it invokes WhenTimerHitsZero or WhenTimerHitsOne and reverses
 * direction. With loopResetter set it restarts at once, alternating between the two events. A
 * looping resetter also invokes WhenTimerHitsOne at Start, but only if that event has persistent
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;


public class resetTimerScript : MonoBehaviour
{
    #region variables


    //public
    #region Public Variables
    [SerializeField]
    public UnityEvent WhenTimerHitsOne = new UnityEvent();
    [SerializeField]
    public UnityEvent WhenTimerHitsZero = new UnityEvent();
    #endregion

    //private 
    #region Private Variables

    [SerializeField]
    private bool loopResetter;


    [SerializeField]
    private float timeBeforeReset = 1f;
    #endregion
    #endregion

    private float resetTimer;
    private bool countingDown = true, resetting;
    private Tween resetTimerTween;
    private resetTimerAnimator myAnim;
    void Start()
    {
        myAnim = GetComponentInChildren<resetTimerAnimator>();

        // The animator reads animationSpeed as seconds per sweep, so the animation and the timer
        // tween last the same time.
        myAnim.animationSpeed = timeBeforeReset;

        if (loopResetter == true)
        {
            if (WhenTimerHitsOne.GetPersistentEventCount() != 0)
            {
                WhenTimerHitsOne.Invoke();
                countingDown = true;
                startTimer();
            }
            else
            {
                Debug.Log("No event linked to auto reset");
            }
        }
    }



    public void _CountDownToZero()
    {
        countingDown = true;
        startTimer();
    }
    public void _CountUpToOne()
    {
        countingDown = false;
        startTimer();
    }

    void startTimer()
    {
        resetting = true;
        // Killing the old tween first keeps a finished earlier count from invoking its event
        // during the new one.
        resetTimerTween.Kill(); //one count at a time
        resetTimer = 0;

        if (countingDown == true)
        {
            myAnim.animateDown();
        }
        else
        {
            myAnim.animateUp();
        }

        // The target of +10 has no meaning; only the duration matters, after which finishReset
        // runs.
        resetTimerTween = DOTween.To(() => resetTimer, x => resetTimer = x, resetTimer + 10, timeBeforeReset).OnComplete(finishReset);


    }

    void finishReset()
    {


        // Reversing countingDown here makes a looping resetter alternate: a count down fires zero,
        // then a count up fires one.
        if (countingDown == true)
        { WhenTimerHitsZero.Invoke(); countingDown = false; }
        else
        { WhenTimerHitsOne.Invoke(); countingDown = true; }

        if (loopResetter == true)
        {
            startTimer();
        }

    }

    public void _cancelTimer()
    {
        // Killing the tween before it completes means neither event fires, and countingDown keeps
        // its current value.
        resetTimerTween.Kill();
        myAnim.killAnimation();
    }


}
