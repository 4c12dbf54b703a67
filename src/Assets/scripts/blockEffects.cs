/*
 * Plays impact feedback when the block hits selected layers hard. A collision on a layer in
 * willCreateImpact with vertical relative speed above relativeVelocity plays the particles, and
 * plays the sound unless it is already playing. Blocks wider or taller than 4 also invoke
 * onCollide when screen shake is on, which getAX reads each frame from the optionsManagement under
 * the object tagged Manager.
 */
using UnityEngine;
using UnityEngine.Events;

public class blockEffects : MonoBehaviour
{
    [SerializeField] blockFunctions mySize;
    [SerializeField] LayerMask willCreateImpact;
    [SerializeField] ParticleSystem particleS;
    [SerializeField] AudioSource impactSFX;
    [SerializeField] UnityEvent onCollide = new UnityEvent();
    optionsManagement optionsManagementScript;

    [SerializeField] float relativeVelocity = 10;
    bool canShake;

    void Start()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            optionsManagementScript = manager.GetComponentInChildren<optionsManagement>();
        }
        getAX();
    }

    void Update()
    {
        getAX();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Tests the collision layer's bit in the mask; layer 9 is 512 and passes only if the mask
        // has that bit.
        if ((willCreateImpact.value & (1 << collision.gameObject.layer)) == (1 << collision.gameObject.layer))
        {
            // Either direction counts: with the default 10, a y speed of 12 or -12 triggers, while
            // 8 does not.
            if (collision.relativeVelocity.y > relativeVelocity || collision.relativeVelocity.y < -relativeVelocity)
            {
                if (mySize.blockWidth > 4 || mySize.blockHeight > 4)
                {
                    if (canShake)
                    {
                        onCollide?.Invoke();
                    }
                }

                particleS.Play();

                if (!impactSFX.isPlaying)
                {
                    impactSFX.Play();
                }
            }
        }
    }

    void getAX()
    {
        // Without a Manager object canShake stays false, so onCollide never fires.
        if (optionsManagementScript != null)
        {
            canShake = optionsManagementScript.ax_screenShakeOn;
        }
    }
}
