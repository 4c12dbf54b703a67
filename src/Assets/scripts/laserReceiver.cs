/*
 * Drives a receiver animation forward while enough lasers touch it and backward otherwise, and
 * reports when either end is reached. Each frame a box cast slightly larger than the box collider
 * counts laser hits. Progress then moves by deltaTime times animationSpeed, is clamped to 0–1 and
 * is fed to the animator. Reaching an end calls reachedFull or reachedZero, which hand off to
 * receiverOptions.
 */
using UnityEngine;

public class laserReceiver : MonoBehaviour
{

    Animator myAnim;
    receiverOptions myOptions;

    public AnimatorClipInfo[] receiver;

    private float direction = 1f;


    public float progress;

    public float time;

    public float animationSpeed = 1f;

    [SerializeField]
    LayerMask laserLayer;

    public int lasersRequired = 1;

    [SerializeField]
    BoxCollider2D myBox;

    private bool touchingALaser;

    public bool hitEndofAnim;

    [SerializeField]
    AudioSource countSFX;

    public bool canTriggerZero;

    public bool canTriggerFull;

    public int numberOfLasersHitting;



    void Start()
    {
        myOptions = GetComponentInParent<receiverOptions>();
        myAnim = GetComponent<Animator>();
        receiver = myAnim.GetCurrentAnimatorClipInfo(0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 boxSize = new Vector2(myBox.size.x + 0.2f, myBox.size.y + 0.2f);
        RaycastHit2D[] hit = Physics2D.BoxCastAll(transform.position, boxSize, 0f, Vector2.zero, 0f, laserLayer);
        numberOfLasersHitting = hit.Length;

        if (numberOfLasersHitting >= lasersRequired)
        {
            touchingALaser = true;
        }
        else
        {
            touchingALaser = false;
        }



        if (touchingALaser)
        {
            // With animationSpeed 1, going from empty to full takes about one second; at 0.5 it
            // takes two.
            progress += Time.deltaTime * animationSpeed;
        }
        else
        {
            progress -= Time.deltaTime * animationSpeed;
        }

        progress = Mathf.Clamp(progress, 0, 1);

        myAnim.SetFloat("animationProgress", progress);

        // hitEndofAnim makes each end fire once per arrival. It is set on the first frame past
        // 0.99 or under 0.01, and is cleared only once progress is back between them.
        if (progress > 0.99f)
        {
            if (!hitEndofAnim)
            {
                hitEndofAnim = true;
                reachedFull();
            }
        }
        else if (progress < 0.01f)
        {
            if (!hitEndofAnim)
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
    /// <summary>
    /// canTriggerFull and canTriggerZero arm each other, so reports alternate full, empty, full. At
    /// start, progress 0 lands in reachedZero. That arms the full report without reporting empty,
    /// unless canTriggerZero was already set in the Inspector.
    /// </summary>
    public void reachedFull()
    {
        canTriggerZero = true;

        if (canTriggerFull)
        {
            countSFX.pitch = 1;
            countSFX.Play();
            canTriggerFull   = false;
            myOptions.reachFull();
        }

    }

    public void reachedZero()
    {
        canTriggerFull = true;

        if (canTriggerZero)
        {
            canTriggerZero = false;
            myOptions.reachEmpty();
        }

        }

    /// <summary>
    /// The four playSound methods share countSFX and differ only in pitch, from 0.3 up to 0.8. The
    /// full-arrival sound uses pitch 1.
    /// </summary>
    public void playSound1()
    {
        countSFX.pitch = 0.3f;
        countSFX.Play();
    }

    public void playSound2()
    {
        countSFX.pitch = 0.4f;
        countSFX.Play();
    }
    public void playSound3()
    {
        countSFX.pitch = 0.6f;
        countSFX.Play();
    }

    public void playSound4()
    {
        countSFX.pitch = 0.8f;
        countSFX.Play();
    }

    private void OnDrawGizmos()
    {
        if (touchingALaser)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        Gizmos.DrawWireCube(transform.position, new Vector3(myBox.size.x + 0.2f, myBox.size.y + 0.2f));
    }
}
