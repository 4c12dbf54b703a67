/*
 * Moves a reset switch's animationProgress animator parameter within 0 to 1 at animationSpeed
 * units per second and tells resetBox when either end is reached. The flags canTriggerFull and
 * canTriggerZero take turns, so each end reports only after the other end was reached or after a
 * method armed it. With a loopBox assigned, the manual progress is skipped and only the speed goes
 * to the animator. Count sounds play at fixed pitches only while progress is strictly between 0.01
 * and 0.91.
 */
using UnityEngine;

public class resetTimer : MonoBehaviour
{
    public Animator myAnim;
    public bool countingUp;

    public float animationSpeed = 1;

    public float progress;
    public float time;

    public bool hitEndofAnim;
    public bool canTriggerZero;
    public bool canTriggerFull;
    public AudioSource countSFX;

    public resetBox myBox;

    public loopBox myLooper;
    public bool willResultInReset;
    public bool currentlyCounting;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (myLooper == null)
        {
            if (countingUp)
            {
                // With animationSpeed 1 a full sweep takes one second; with 0.5 it takes two.
                progress += Time.deltaTime * animationSpeed;
            }
            else
            {
                progress -= Time.deltaTime * animationSpeed;
            }

            progress = Mathf.Clamp(progress, 0f, 1f);
            myAnim.SetFloat("animationProgress", progress);


            // hitEndofAnim latches, so each end fires once per arrival and can fire again only
            // after progress moves back between 0.01 and 0.99.
            if (progress > 0.99f)
            {

                if (hitEndofAnim == false)
                {
                    hitEndofAnim = true;
                    reachedFull();
                }

            }
            else if (progress < 0.01f)
            {

                if (hitEndofAnim == false)
                {
                    hitEndofAnim = true;
                    reachedZero();
                }

            }
            else
            {
                hitEndofAnim = false;
            }
        }
        else
        {
            myAnim.SetFloat("animationSpeed", animationSpeed);
        }


    }

    public void reachedFull()
    {
        // Reaching full arms the zero end, and only an armed full end calls resetBox.
        canTriggerZero = true;

        if (canTriggerFull == true)
        {
            canTriggerFull = false;
            myBox.timerHasHitOne();
        }
    }

    public void reachedZero()
    {
        canTriggerFull = true;

        if (canTriggerZero == true)
        {
            canTriggerZero = false;
            myBox.timerHasHitZero();
        }
    }

    public void countDownFromOne()
    {
        canTriggerZero = true;
        // Arms the zero end before jumping to 1, so the coming descent reports timerHasHitZero on
        // arrival.
        progress = 1;
        myAnim.SetFloat("animationProgress", progress);
        countingUp = false;
    }

    public void cancelReset()
    {
        // Disarms the zero end before snapping to 0, so landing there doesn't call
        // timerHasHitZero.
        canTriggerZero = false;
        countingUp = false;
        progress = 0;
        myAnim.SetFloat("animationProgress", progress);

    }

    public void beginToLoop()
    {

        progress = 0;
        countingUp = true;

    }

    public void loopOn()
    {
        // These two need myLooper assigned and just forward to it.
        myLooper._loopOn();
    }

    public void loopOff()
    {
        myLooper._loopOff();
    }
    public void playSound1()
    {
        playSound(0.2f);
    }

    public void playSound2()
    {
        playSound(0.4f);
    }
    public void playSound3()
    {
        playSound(0.6f);
    }
    public void playSound4()
    {
        playSound(0.8f);
    }
    public void playSound5()
    {
        playSound(1f);
    }

    public void playSound(float pitch)
    {
        if (progress < 0.91f && progress > 0.01f)
        {
            countSFX.pitch = pitch;
            countSFX.Play();
        }
    }
}
