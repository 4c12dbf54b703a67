/*
 * Removes and respawns the magnet when it is squashed between two different objects for
 * deathTimerMax seconds, or when it enters a "MagnetKiller" trigger unless it is mighty. Update
 * casts short rays up and down each frame to detect squashing, and runs a DOTween tween purely as
 * a countdown. Death hides the magnet, drops it from the player and plays crushed or disintegrate
 * effects. A second tween then waits timeUntilReload seconds before destroying the magnet and
 * asking spawnPoint for a replacement.
 */
using DG.Tweening;
using MyBox;
using UnityEngine;

public class MagnetDestroy : MonoBehaviour
{
    [Header("Components")]
    private Character.Carry playerCarryScript;
    [SerializeField]
    private BoxCollider2D myCollider;
    [SerializeField]
    private GameObject spriteLayer;
    [SerializeField]
    private GameObject pickUpLayer;
    private uiMagnetButton buttonScript;
    private Rigidbody2D myRB;
    [SerializeField]
    public spawnMagnet spawnPoint;
    [SerializeField]
    private bool mightyMagnet;

    private void Start()
    {
        myRB = GetComponent<Rigidbody2D>();

        playerCarryScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Character.Carry>();

        // The manager is optional; without it buttonScript stays null and onDeath skips the UI
        // update.
        GameObject managerObj = GameObject.FindGameObjectWithTag("Manager");

        if(managerObj != null)
        {
            buttonScript = managerObj.GetComponentInChildren<uiMagnetButton>();
        }
    }

    [Header("Timing")]
    [SerializeField]
    private float timeUntilReload;

    [SerializeField]
    private float deathTimerMax = 0.5f;

    Tween deathTimerTween, confirmKillTween;

    private float deathTimer, timeSinceDeath;

    [Header("States")]
    public bool beingSquashed;
    public bool dying, dead;
    private bool completelyDead;

    [Header("Juice")]
    [SerializeField]
    private ParticleSystem deathParticles;
    [SerializeField]
    private ParticleSystem disintegrateParticles;
    [SerializeField]
    private AudioSource destroySFX;
    [SerializeField]
    private AudioSource disintegrateSFX;

    [Header("Positions")]
    [SerializeField]
    private Vector3 startPoint;

    [SerializeField]
    private float downCheck = 0.5f, downCheckWhenHeld = 2.0f, upCheck = 0.5f;
    /// <summary>
    /// The downward ray uses downCheckWhenHeld while the player carries this magnet and downCheck
    /// otherwise.
    /// </summary>
    private float downCheckToUse;

    [Header("Layers")]
    [SerializeField]
    private LayerMask aboveSquishLayers;
    [SerializeField]
    private LayerMask belowSquishLayers;
    [SerializeField]
    private LayerMask sideSquishLayers;

    [Header("What's Killing Me")]
    public GameObject upRayObject;
    public GameObject downRayObject;

    private void Update()
    {
        //Small adjustment to length if held
        if(playerCarryScript.carryingAnObject && playerCarryScript.theObject == gameObject)
        {
            downCheckToUse = downCheckWhenHeld;
        }

        else
        {
            downCheckToUse = downCheck;
        }
        
        if (!dead)
        { 
            //Is someone above...?
            RaycastHit2D aboveHit = Physics2D.Raycast(transform.position, Vector2.up, upCheck, aboveSquishLayers);

            //Is someone below...?
            RaycastHit2D belowHit = Physics2D.Raycast(transform.position, Vector2.down, downCheckToUse, belowSquishLayers);

            //Get Closest Object
            if (aboveHit)
            {
                upRayObject = aboveHit.collider.gameObject;
            }

            else
            {
                upRayObject = null;
            }
            
            if(belowHit)
            {
                downRayObject = belowHit.collider.gameObject;
            }

            else
            {
                downRayObject = null;
            }

            //We think we're being squashed ;-;
            if (aboveHit && belowHit)
            {
                //They're not the same
                if (aboveHit.collider.gameObject != belowHit.collider.gameObject)
                {
                    beingSquashed = true;
                }

                else
                {
                    beingSquashed = false;
                }
            }

            else
            {
                beingSquashed = false;
            }

            if (beingSquashed)
            {
                //Drop Magnet if Squished while Held;
                if (playerCarryScript.carryingAnObject && playerCarryScript.theObject == gameObject)
                {
                    playerCarryScript.dropObject();
                    return;
                }

                // Only one countdown runs at a time. The tweened deathTimer value is never read;
                // only the completion after deathTimerMax seconds matters.
                if (!deathTimerTween.IsActive())
                {
                    deathTimerTween = DOTween.To(() => deathTimer, x => deathTimer = x, deathTimer + 10, deathTimerMax)
                        .OnComplete(() => onConfirmedSquish());
                }
            }

            else
            {
                //Reset timer
                deathTimer = 0;
                // Leaving the squash even briefly cancels the countdown, so the full deathTimerMax
                // must pass without a break.
                deathTimerTween.Kill();
            }
        }

        //In the Bin
        else
        {
            // Dead magnets are held still until the respawn.
            myRB.velocity = Vector2.zero;
        }
    }

    private void onConfirmedSquish()
    {
        dead = true;
        onDeath(true);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "MagnetKiller")
        {
            if(!mightyMagnet)
            {
                // Setting dead stops Update's squash checks.
                dead = true;
                deathTimerTween.Kill(); //a pending squash dies with it
                onDeath(false);
            }
        }
    }

    private void onDeath(bool crushed)
    {
        //Drop if in player
        if (playerCarryScript.carryingAnObject && playerCarryScript.theObject == gameObject)
        {
            playerCarryScript.dropObject();
        }

        //Turn Off Rendering and Collisions
        myCollider.enabled = false;
        spriteLayer.SetActive(false);
        pickUpLayer.SetActive(false);

        //Lose Colour
        if(buttonScript != null)
        {
            buttonScript.loseMagnet();
        }

        //Particles
        if (crushed)
        {
            destroySFX.Play();
            deathParticles.Play();
        }

        else
        {
            disintegrateParticles.Play();
            disintegrateSFX.Play();
        }

        // Tweens timeSinceDeath to 1, used only as a timer of timeUntilReload seconds.
        confirmKillTween = DOTween.To(() => timeSinceDeath, x => timeSinceDeath = x, 1f, timeUntilReload)
                    .OnComplete(() => respawnMagnet());
    }

    private void respawnMagnet()
    {
        // completelyDead allows only one respawn even if this callback fires again.
        if(!completelyDead)
        {
            completelyDead = true;

            // Unity carries out Destroy at the end of the frame, so the spawn call below still
            // runs.
            Destroy(gameObject);
            spawnPoint.spawnNewMagnet();
        }
    }

    private void OnDestroy()
    {
        //Dotween cleanup
        DOTween.Kill(gameObject);
        deathTimerTween.Kill();
        confirmKillTween.Kill();
    }

    private void OnDrawGizmos()
    {
        // Blue while squashed; the lines show both ray lengths.
        if (beingSquashed)
        {
            Gizmos.color = Color.blue;
        }

        else
        {
            Gizmos.color = Color.yellow;
        }

        Gizmos.DrawLine(transform.position, transform.position + (Vector3.down * downCheckToUse));
        Gizmos.DrawLine(transform.position, transform.position + (Vector3.up * upCheck));

    }
}
