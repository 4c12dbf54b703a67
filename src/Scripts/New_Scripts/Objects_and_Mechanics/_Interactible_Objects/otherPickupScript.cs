/*
 * Raises grabbed and dropped events for a carryable object and steers its Rigidbody2D toward a
 * pole transform while it is non-kinematic. FixedUpdate takes the z part of the cross product
 * between the offset from the poles and poles.up, and turns it into angular velocity. When
 * instaDrop is set and subDoor is not, grabbed disables the pickup radius collider for
 * regrabCooldown seconds, timed by a DOTween value tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class otherPickupScript : MonoBehaviour
{

    public bool carryable = false;

    [SerializeField] private Rigidbody2D rb;

    [SerializeField] private Transform poles;
    [SerializeField] float upOffSet = 1;
    [SerializeField] float rotateSpeed = 500;

    [SerializeField] public UnityEvent onGrabbed = new UnityEvent();
    [SerializeField] public UnityEvent onDropped = new UnityEvent();

    [SerializeField] public bool instaDrop;
    [SerializeField] public bool subDoor;
    [SerializeField] float regrabCooldown = 1;
    float resetTimer = 0;

    [SerializeField] private GameObject pickupRadiusGO;
    [SerializeField] private BoxCollider2D pickupRadiusBC;


    // Start is called before the first frame update
    void Start()
    {
        // Start replaces any serialized rb with the Rigidbody2D on this object.
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate() 
    { 
        if (rb.isKinematic == false)
        {
            // The sample point sits upOffSet below the object. Example: an offset of (1, 0) from
            // poles with poles.up of (0, 1) gives z = 1.
            float crossResult = Vector3.Cross((new Vector3(transform.position.x, transform.position.y - upOffSet, 0) - poles.transform.position), poles.up).z;

            // Continuing the example, z = 1 with rotateSpeed 500 sets -500, a clockwise spin; the
            // sign flips when the point is on the other side.
            rb.angularVelocity = -crossResult * rotateSpeed;
        }

    }
    public void grabbed()
    {
        onGrabbed?.Invoke();

        if (!subDoor && instaDrop)
        {
            if (pickupRadiusBC != null)
            {
                pickupRadiusBC.enabled = false;
            }
            resetTimer = 0;
            // The tweened value only serves as a timer: after regrabCooldown seconds, OnComplete
            // re-enables the pickup collider if it still exists.
            DOTween.To(()=> resetTimer, x=> resetTimer = x, resetTimer + 10, regrabCooldown).OnComplete(() => {
                if (pickupRadiusBC != null)
                {
                    pickupRadiusBC.enabled = true;
                }
            });
        }
    }

    public void dropped()
    {
        onDropped?.Invoke();
    }

    private void OnDestroy()
    {
        DOTween.Kill(gameObject);
    }
    
    private void OnDisable()
    {
        DOTween.Kill(gameObject);
    }
}
