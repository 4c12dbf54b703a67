/*
 * Drives a spinning blade back toward pointing down whenever it is tilted out of its upright band.
 * Each frame it sets the Rigidbody2D's angular velocity until the z angle returns to that band
 * (below limits.x or above limits.y). Then the drive stops and the blade can be pushed again. It
 * steers toward a point upOffSet away in the target direction, so the spin slows as the blade
 * lines up.
 */
using UnityEngine;
using MyBox;

public class spinBlade : MonoBehaviour
{

    [SerializeField] float upOffSet;

    [SerializeField] public Direction targetDirection;
    private Vector2 targetVector;
    private Vector2 direction;

    [ReadOnlyAttribute]
    [SerializeField] float rotateSpeed;
    [SerializeField] float rotateSpeedNormal;
    [SerializeField] float rotateSpeedFlipping;

    Rigidbody2D rb;

    [SerializeField] bool forceAngle;


    bool beingPushed;
    [SerializeField] Vector4 limits;
    [SerializeField] bool beyondLimits;
    [SerializeField] bool flipped;

    [SerializeField] bool facingUp;
    [SerializeField] bool facingDown;
    [SerializeField] bool flipping;


    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
    }

    [SerializeField] float actualAngle;

    [Range(0, 3)]
    [SerializeField] int angleToFace;
    bool pushed;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!flipping)
        {
            // forceAngle lasts only while flipping, so steering stops the frame after flipping
            // clears.
            forceAngle = false;
        }

        actualAngle = transform.eulerAngles.z;

        // eulerAngles.z runs 0 to 360, so with limits.x 30 and limits.y 330, angles of 10 or 350
        // count as upright while 90 triggers a push.
        if (transform.eulerAngles.z < limits.x || transform.eulerAngles.z > limits.y)
        {

            facingUp = true;
            facingDown = false;
            flipping = false;
            targetDirection = Direction.Up;

            rotateSpeed = rotateSpeedNormal;
            beyondLimits = false;
            pushed = false; //upright again: it can be pushed again
        }
        else
        {
            if (!pushed)
            {
                pushBlade();
                // pushed stops pushBlade from rerunning every frame while the blade stays outside
                // the band.
                pushed = true;

            }

        }



        if (forceAngle)
        {
            calculateTarget();



            direction = targetVector - (Vector2)transform.position;
            // Example: with up at (1, 0) and direction (0, -upOffSet), the cross z is upOffSet, so
            // angular velocity is -upOffSet × rotateSpeed, a clockwise turn toward down; it
            // shrinks to 0 as up lines up with direction.
            float rotateAmount = Vector3.Cross(direction, transform.up).z;
            rb.angularVelocity = -rotateAmount * rotateSpeed;
        }

    }

    void pushBlade()
    {
        flipping = true;
        forceAngle = true;
        targetDirection = Direction.Down;
        rotateSpeed = rotateSpeedFlipping;
    }
    private void calculateTarget()
    {
        if (targetDirection == Direction.Up)
        {
            targetVector = new Vector3(transform.position.x, transform.position.y + upOffSet);
        }
        else if (targetDirection == Direction.Down)
        {
            targetVector = new Vector3(transform.position.x, transform.position.y - upOffSet);
        }
        else if (targetDirection == Direction.Left)
        {
            targetVector = new Vector3(transform.position.x - upOffSet, transform.position.y);
        }
        else if (targetDirection == Direction.Right)
        {
            targetVector = new Vector3(transform.position.x + upOffSet, transform.position.y);
        }
    }
    private void OnDrawGizmos()
    {
        if (beyondLimits)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.green;
        }
        // Fixed radius 4, red only while beyondLimits is set.
        Gizmos.DrawWireSphere(transform.position, 4);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        beingPushed = false;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        beingPushed = true;
    }
}
