/*
 * Drives a magnet's visual and audio feedback: animator flags, trail and impact particles, sounds,
 * a squash-and-stretch coroutine and screen-shake events. MagnetConnection, MagnetState and
 * MagnetEditor call its public effect methods at gameplay moments. Its only timing state is the
 * landing cooldown. Options come from optionsManagement on the "Manager" object. The other options
 * are re-read every frame, while colours are read at Start and re-read only when
 * updateColoursAlways is set. With no manager, both steps do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MagnetJuice : MonoBehaviour
{
    [Header("Components")]
    public GameObject characterHolder;
    private optionsManagement optionsManagementScript;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Animator mightyAnim;
    [SerializeField]
    private bool updateColoursAlways;

    [Header("Particles")]
    [SerializeField]
    private GameObject changeStateParticles;
    [SerializeField]
    private ParticleSystem trailParticles;
    [SerializeField]
    private ParticleSystem impactParticles;
    private ParticleSystem stateParticles;
    [SerializeField]
    private GameObject particlesParent;

    [Header("Trail")]
    [SerializeField]
    private GameObject trailParent;
    [SerializeField]
    private Color redTrail;
    [SerializeField]
    private Color blueTrail;
    [SerializeField]
    private Material plusTrail, minusTrail, blankTrail;

    [Header("Sprites and Symbols")]
    [SerializeField]
    private SpriteRenderer redSprite;
    [SerializeField]
    private SpriteRenderer blueSprite;
    [SerializeField]
    private GameObject plusAX, minusAX;
    [SerializeField]
    private GameObject redsBow, bluesBow;
    private bool showSymbols;

    [Header("Events")]
    [SerializeField]
    private UnityEvent onCollide = new UnityEvent();
    /// <summary>
    /// Mirrors the screen-shake option and gates every onCollide invocation.
    /// </summary>
    private bool canShake = true;

    private void Start()
    {
        // Starts asleep; pickupEffects sets awake, which landEffects requires before playing any
        // landing animation or sound.
        anim.SetBool("awake", false);
        myFlash = GetComponent<JuiceBlink>();
        stateParticles = changeStateParticles.GetComponent<ParticleSystem>();

        GameObject managerObj = GameObject.FindGameObjectWithTag("Manager");

        if(managerObj != null)
        {
            optionsManagementScript = managerObj.GetComponentInChildren<optionsManagement>();
        }

        getColourOptions();
        getOtherOptions();
    }

    private void Update()
    {
        // Reset every frame so the state-change burst stays world-aligned however the magnet
        // rotates.
        changeStateParticles.transform.rotation = Quaternion.Euler(0, 0, 0);

        //Land Cooldown
        if (Time.time >= landCooldown)
        {
            landCooldownIsOver = true;
        }

        //change colours of all magnets when
        if(updateColoursAlways)
        {
            getColourOptions();
        }

        getOtherOptions();
    }

    /// <summary>
    /// BecomeRed picks the trail colour. When runTime is false, only the colour and material
    /// change, and the flash, burst and sound are skipped.
    /// </summary>
    public void changeState(bool BecomeRed, bool runTime)
    {
        //Trails
        ParticleSystem.MainModule main = trailParticles.main;
        Renderer rend = trailParticles.GetComponent<Renderer>();

        if (BecomeRed)
        {
            main.startColor = redTrail;
            rend.material = blankTrail;
        }

        else
        {
            main.startColor = blueTrail;
            rend.material = blankTrail;
        }

        if (runTime)
        {
            if (attractedSqueeze != null)
            {
                StopCoroutine(attractedSqueeze);
            }

            myFlash.Flash();
            stateParticles.Play();
            stateSFX.Play();
        }
    }

    public void attractedEffects()
    {

    }

    public void unattractedEffects()
    {

    }

    public void throwEffects(bool thrown)
    {
        // Only a real throw plays the thrown trigger and starts the trail; held is cleared either
        // way.
        if (thrown)
        {
            anim.SetTrigger("thrown");
            startParticles();
        }

        anim.SetBool("held", false);
    }

    public void pickupEffects(bool magnetIsRed)
    {
        stopParticles();

        anim.SetBool("awake", true);
        anim.SetBool("held", true);

        // The trail colour is set from the polarity at pickup so later throws show the right
        // colour.
        ParticleSystem.MainModule main = trailParticles.main;

        if (magnetIsRed)
        {
            main.startColor = redTrail;
        }
        
        else
        {
            main.startColor = blueTrail;
        }
    }

    public void connectEffects()
    {
        connectSFX.Play();

        myFlash.Flash();
        stopParticles();
        anim.SetBool("connected", true);
        Shake();
    }

    public void disconnectEffects()
    {
        anim.SetBool("connected", false);
    }

    bool landCooldownIsOver = true;

    public void landEffects(bool LargeImpact)
    {
        //BIG IMPACT!
        if (LargeImpact)
        {
            if(landCooldownIsOver)
            {
                landCooldownIsOver = false;

                StartCoroutine(LandSqueeze(1.25f, 0.8f, 0.05f));
                stopParticles();
                impactParticles.Play();

                landCooldown = Time.time + 0.5f;
            }
        }

        // Sound plays only once the magnet is awake. The main impact clip plays first, the smaller
        // clip plays when the main one is still playing, and nothing plays when both are.
        if(anim.GetBool("awake"))
        {
            anim.SetTrigger("hitGround");

            if (!impactSFX.isPlaying)
            {
                impactSFX.Play();
            }

            else if (!impactSmallerSFX.isPlaying)
            {
                impactSmallerSFX.Play();
            }
        }
    }


    public void currentlyAiming()
    {
        anim.SetBool("aiming", true);
    }

    public void notCurrentlyAiming()
    {
        anim.SetBool("aiming", false);
    }

    public void mightyStartDrawEffects()
    {
        anim.SetBool("aiming", true);
        mightyAnim.SetTrigger("drawIn");
        myFlash.Flash();

        // onCollide listeners are wired in the inspector; the shake option gates them.
        if(canShake)
        {
            onCollide.Invoke();
        }

        // Not restarted while already playing, so repeated draw calls don't cut the sound short.
        if(!stateSFX.isPlaying)
        {
            stateSFX.Play();
        }

        stateParticles.Play();
    }

    public void mightyStopDrawEffects()
    {
        anim.SetBool("aiming", false);
        stateSFX.Stop();
    }

    private void Shake()
    {
        if(canShake)
        {
            onCollide.Invoke();
        }
    }

    public void startParticles()
    {
        trailParticles.Play();
    }

    public void stopParticles()
    {
        trailParticles.Stop();
    }

    [Header("Flash and Shake")]
    JuiceBlink myFlash;

    [Header("Squash and Stretch")]
    Coroutine attractedSqueeze;
    float landCooldown;

    [Header("Audio")]
    [SerializeField]
    private AudioSource connectSFX;
    [SerializeField]
    private AudioSource stateSFX;
    [SerializeField]
    private AudioSource impactSFX;
    [SerializeField]
    private AudioSource impactSmallerSFX;

    /// <summary>
    /// Scales characterHolder out to (xSqueeze, ySqueeze) and back, each half over the given
    /// seconds. t grows by deltaTime/seconds, so at 60 fps with 0.05 s each step adds about 0.33
    /// and each half takes about three frames. Lerp clamps t, so each half ends exactly on its
    /// target. The scale ends at one, not at whatever scale came before.
    /// </summary>
    IEnumerator LandSqueeze(float xSqueeze, float ySqueeze, float seconds)
    {
        Vector3 originalSize = Vector3.one;
        Vector3 newSize = new Vector3(xSqueeze, ySqueeze, originalSize.z);

        float t = 0.0f;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            characterHolder.transform.localScale = Vector3.Lerp(originalSize, newSize, t);
            yield return null;
        }

        t = 0.0f;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            characterHolder.transform.localScale = Vector3.Lerp(newSize, originalSize, t);
            yield return null;
        }
    }
    
    bool iAmRedOverride;

    #region Options
    //Change Colours
    private void getColourOptions()
    {
        if (optionsManagementScript != null)
        {
            //Check for my Sprite Update if it's me!
            if (redsBow == null)
            {
                if (optionsManagementScript.ax_matchColours)
                {
                    redSprite.gameObject.SetActive(false);
                    blueSprite.gameObject.SetActive(true);
                }

                else
                {
                    redSprite.gameObject.SetActive(true);
                    blueSprite.gameObject.SetActive(false);
                }
            }

            else
            {
                redSprite.color = optionsManagementScript.ax_redMagnetColour;
                blueSprite.color = optionsManagementScript.ax_blueMagnetColour;
            }

            if (redsBow != null)
            {
                redsBow.GetComponent<SpriteRenderer>().color = optionsManagementScript.ax_blueMagnetColour;
                bluesBow.GetComponent<SpriteRenderer>().color = optionsManagementScript.ax_redMagnetColour;
            }

            //Other Magnet Colours
            redTrail = optionsManagementScript.ax_redMagnetColour;
            blueTrail = optionsManagementScript.ax_blueMagnetColour;
        }
    }

    private void getOtherOptions()
    {
        if (optionsManagementScript != null)
        {
            //Check for Symbols
            showSymbols = optionsManagementScript.ax_showSymbols;

            plusAX.SetActive(showSymbols);
            minusAX.SetActive(showSymbols);

            if (redsBow != null)
            {
                redsBow.SetActive(!showSymbols);
                bluesBow.SetActive(!showSymbols);
            }

            //Check for Trails
            trailParent.SetActive(optionsManagementScript.ax_ShowTrails);

            particlesParent.SetActive(optionsManagementScript.ax_ShowParticles);

            canShake = optionsManagementScript.ax_screenShakeOn;
        }
    }
    #endregion
}
