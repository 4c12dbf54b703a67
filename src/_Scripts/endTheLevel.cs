/*
 * Runs the end-of-level sequence. endThisLevel hides the HUD, switches to the static camera, takes
 * control from the player and tweens the stopper down. When that tween completes, stopperOut
 * releases the stopper, opens every tagged magnet, enables the ultra magnet and ramps up its pull
 * and the particle gravity. After levelEndTimer seconds, loadNextLevel loads the next scene. Start
 * must run first, since it finds the manager scripts, player and camera. In a scene with no
 * manager, both end points call the player's quickReset instead.
 */
using UnityEngine;
using DG.Tweening;
using Cinemachine;

public class endTheLevel : MonoBehaviour
{

    [SerializeField]
    GameObject theCharacter;

    [SerializeField]
    Rigidbody2D theStopper;

    [SerializeField]
    BoxCollider2D theStopperBC;

    [SerializeField]
    GameObject theStopperPickup;

    [SerializeField]
    GameObject[] magnetsInScene;

    [SerializeField]
    GameObject ultraMagnet;

    [SerializeField]
    PointEffector2D ultraMagnetPE;

    [SerializeField]
    ParticleSystemForceField particleFF;

    [SerializeField]
    CinemachineVirtualCamera staticCamera;

    [Header("Timings")]
    [SerializeField]
    Ease stopperEase;
    [SerializeField]
    float stopperSpeed;
    [SerializeField]
    float stopperDistance = 1;

    [SerializeField]
    float magnetAmpUpSpeed = 2;
    [SerializeField]
    float levelEndTimer = 10;


    public bool increaseGravity;
    /// <summary>
    /// Starts at 0 and only grows once increaseGravity is set; Update copies it into the particle
    /// force field.
    /// </summary>
    float gravStrength;

    [SerializeField]
    float gravStrengthMulti;

    [Header("Audio")]
    [SerializeField]
    AudioSource pullSFX;
    [SerializeField]
    AudioSource popSFX;
    [SerializeField]
    AudioSource suckSFX;
    [SerializeField]
    AudioSource suckBGSFX;

    [Header("Meta")]
    [SerializeField]
    string nextLevelName;

    bool testScene;

    transitionManager transitionScript;

    UIButtonManager buttonHudManagerScript;

    //----------

    Tween pointEffectorTween;
    Tween audioTween;

    private void Start()
    {
        if (GameObject.FindGameObjectWithTag("Manager") != null)
        {
            var managerObject = GameObject.FindGameObjectWithTag("Manager");
            transitionScript = managerObject.GetComponentInChildren<transitionManager>();
            buttonHudManagerScript = managerObject.GetComponentInChildren<UIButtonManager>();
        }
        else
        {
            // With no manager, transitionScript and buttonHudManagerScript stay null, so this flag
            // routes both end points away from the code that uses them.
            testScene = true;
        }

        // Replaces any inspector value with the object tagged "Player".
        theCharacter = GameObject.FindGameObjectWithTag("Player");

        //2. find the virtual camera
        staticCamera = GameObject.FindGameObjectWithTag("Static Camera").GetComponent<CinemachineVirtualCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (increaseGravity == true)
        {
            // The limit is checked before adding, so the value can pass 10.1: at 10.0 with a step
            // of 0.5 it becomes 10.5 and then stops growing.
            if (gravStrength < 10.1)
            {
                gravStrength += Time.deltaTime * gravStrengthMulti;
            }

            particleFF.gravity = gravStrength;
        }
    }

    public void endThisLevel()
    {
        //DO some kind of game reset thingo
        if (testScene == true)
        {
            theCharacter.GetComponentInChildren<Character.Pause>().quickReset();
        }

        else
        {
            //Set camera to static cam
            //hide hud

            buttonHudManagerScript.hideButtons();
            // Cinemachine gives control to the highest-priority active virtual camera, so a large
            // priority makes this static view take over.
            staticCamera.Priority = 100;

            pullSFX.Play();

            theCharacter.GetComponentInChildren<Character.Pause>().removePlayerControl(); //user is no longer in control, stops colour switching

            // Moves the stopper down by stopperDistance over stopperSpeed seconds, so stopperSpeed
            // is a duration; stopperOut only runs once the tween completes.
            theStopper.DOMoveY(theStopper.transform.position.y - stopperDistance, stopperSpeed, false).SetEase(stopperEase).OnComplete(stopperOut);
        }
    }

    void stopperOut()
    {        
        pullSFX.Stop();
        popSFX.Play();
        suckSFX.Play();
        suckBGSFX.Play();

        theCharacter.GetComponent<Character.Throw>().throwObject(false); //false means it doesn't play the SFX
        theCharacter.GetComponent<Character.Hurt>().endTheLevel();  //doesn't hurt player anymore, uneffected by ultra magnet

        theStopperPickup.SetActive(false); //pickup and it's fancy box disabled

        // Turning off kinematic mode, giving it gravity and clearing its constraints lets the
        // stopper fall and spin under physics.
        theStopper.isKinematic = false;
        theStopper.gravityScale = 4.02f;
        theStopper.constraints = RigidbodyConstraints2D.None;

        //3. Find all the magnets in the scene and pop them open, make them loose
        magnetsInScene = GameObject.FindGameObjectsWithTag("Magnet");

        foreach (GameObject g in magnetsInScene)
        {
            // Each object tagged "Magnet" must carry a MagnetLevelEnd component.
            g.GetComponent<MagnetLevelEnd>().endLevel();
        }

        //Activate the Ultra Magnet, make the gravity effect stronger
        ultraMagnet.SetActive(true);

        // Ramps the effector's force from its current value to -300 over magnetAmpUpSpeed seconds;
        // in PointEffector2D a negative force pulls bodies towards the effector.
        pointEffectorTween = DOTween.To(() => ultraMagnetPE.forceMagnitude, x => ultraMagnetPE.forceMagnitude = x, -300f, magnetAmpUpSpeed);

        increaseGravity = true;

        //Load in the next scene
        float levelTimer = 1;
        // levelTimer itself is never read; tweening it from 1 to 10 only acts as a delay of
        // levelEndTimer seconds before loadNextLevel.
        audioTween = DOTween.To(() => levelTimer, x => levelTimer = x, 10, levelEndTimer).OnComplete(loadNextLevel);
    }

    void loadNextLevel()
    {
        if (testScene == true)
        {
            theCharacter.GetComponentInChildren<Character.Pause>().quickReset();
        }
        else
        {
            transitionScript.loadNewLevel(nextLevelName, transitionManager.TransitionType.Magnet);
        }
    }


    private void OnDestroy()
    {
        // Kills the tweens started in stopperOut so their setters and completion callback do not
        // run after this object is gone.
        pointEffectorTween.Kill();
        audioTween.Kill();
    }
}
