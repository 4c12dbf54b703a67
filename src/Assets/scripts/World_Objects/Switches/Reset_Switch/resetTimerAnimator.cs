/*
 * Plays the reset timer animation by writing a progress value to the animator's animationProgress
 * float. animateUp sweeps from 0 toward 0.98 and animateDown from 0.98 toward 0, taking
 * animationSpeed seconds per whole unit. resetTimerScript sets that speed to its own timer length.
 * killAnimation stops and snaps back to 0, and count sounds play only mid-sweep.
 */
using UnityEngine;
using UnityEngine.Animations;

public class resetTimerAnimator : MonoBehaviour
{
    [SerializeField] Animator myAnim;
    public float animationSpeed = 1;
    public AnimatorClipInfo[] receiver;
    public AudioSource countSFX;
    float progress;

    public bool shouldAnimate;
    public bool countingUp;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (shouldAnimate)
        {
            if (countingUp)
            {
                // Dividing makes animationSpeed a duration: with 2, progress gains 0.5 per second,
                // so reaching 0.98 takes 1.96 seconds.
                progress += Time.deltaTime / animationSpeed;
            }
            else
            {
                progress -= Time.deltaTime / animationSpeed;
            }
            // Capped at 0.98 rather than 1, the same value animateDown starts from.
            progress = Mathf.Clamp(progress, 0f, 0.98f);
            myAnim.SetFloat("animationProgress", progress);
        }
    }

    public void animateUp()
    {
        shouldAnimate = false;
        // Restarting from 0 is what restarts the sweep; shouldAnimate ends up on either way.
        progress = 0;
        myAnim.SetFloat("animationProgress", 0);
        shouldAnimate = true;
        countingUp = true;
    }

    public void animateDown()
    {
        shouldAnimate = false;
        progress = 0.98f;
        myAnim.SetFloat("animationProgress", progress);
        Debug.Log(progress);
        shouldAnimate = true;
        countingUp = false;

    }

    public void killAnimation()
    {
        shouldAnimate = false;
        countingUp = false;
        progress = 0;
        myAnim.SetFloat("animationProgress", progress);

    }

    public void playSound1()
    {
        playSound(0.2f);
    }

    public void playSound2()
    {
        playSound(0.3f);
    }
    public void playSound3()
    {
        playSound(0.4f);
    }
    public void playSound4()
    {
        playSound(0.6f);
    }
    public void playSound5()
    {
        playSound(0.8f);
    }

    public void playSound(float pitch)
    {

        // Sounds triggered near either end of the sweep are skipped.
        if (progress < 0.91f && progress > 0.01f)
        {

            Debug.Log(progress);
            Debug.Log("playing sound with pitch" + pitch);
            countSFX.pitch = pitch;
            countSFX.Play();
        }
    }
}
