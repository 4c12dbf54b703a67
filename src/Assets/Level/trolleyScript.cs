/*
 * Keeps a wheeled trolley under a block in step with that block. Every frame it casts two short
 * rays down from points offset either side of its position to decide whether it is on the ground.
 * While grounded, it spins both wheel visuals in proportion to the block's horizontal velocity.
 * resizeTrolley sizes the sprite, the collider and the wheel positions from the parent block's
 * width and height, so it must be called again whenever those change. The gizmos draw the two
 * rays, green when grounded and red when not.
 */
using UnityEngine;

public class trolleyScript : MonoBehaviour
{
    [SerializeField] private blockFunctions myParent;
    [SerializeField] private SpriteRenderer mySR;
    [SerializeField] private BoxCollider2D myBC;
[SerializeField] private GameObject rightWheel;
    [SerializeField] private GameObject leftWheel;
    [SerializeField] private Rigidbody2D blockRB;
 [SerializeField] private Transform rightWheelVisual;
 [SerializeField] private Transform leftWheelVisual;
    [Header("Ground check")]
    [SerializeField] private bool onGround;
    /// <summary>
    /// Each ray runs this far down from its start point, in world units.
    /// </summary>
    [SerializeField, Tooltip("Length of the ground-checking collider")] private float groundLength = 0.95f;
    /// <summary>
    /// One ray starts at position + this offset and the other at position - this offset, so a
    /// sideways x gives one ray per side.
    /// </summary>
    [SerializeField, Tooltip("Distance between the ground-checking colliders")] Vector3 colliderOffset;
    [SerializeField, Tooltip("Which layers are read as the ground")] LayerMask groundLayer;
    
    /// <summary>
    /// Scales the block's horizontal speed into degrees of wheel turn per second.
    /// </summary>
    [SerializeField] private float spinMultiplier = 200f;
    private float spinSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
          // Ground check code
        onGround = Physics2D.Raycast(transform.position + colliderOffset, Vector2.down, groundLength, groundLayer) || Physics2D.Raycast(transform.position - colliderOffset, Vector2.down, groundLength, groundLayer); // Checks if the ground-checking colliders are on or off the ground
        // Wheels only turn while touching ground, so a trolley in the air keeps its wheel angles.
        if (onGround == true)
        {
      
        // The ±0.1 band stops wheels creeping at near-zero speed. Moving right lowers the z angle,
        // which turns the wheels clockwise. Example: velocity.x 2, multiplier 200, deltaTime 0.016
        // gives 2*200*0.016 = 6.4 degrees this frame.
        if(blockRB.velocity.x > 0.1f)
        {
         spinSpeed = Mathf.Abs(blockRB.velocity.x) * spinMultiplier * Time.deltaTime;
         rightWheelVisual.transform.localEulerAngles = new Vector3(0, 0, rightWheelVisual.transform.localEulerAngles.z - spinSpeed);
         leftWheelVisual.transform.localEulerAngles = new Vector3(0, 0, leftWheelVisual.transform.localEulerAngles.z - spinSpeed);
        } else if (blockRB.velocity.x < -0.1f)
        {
            // Moving left raises the z angle by the same amount, so the wheels turn the other way.
            spinSpeed = Mathf.Abs(blockRB.velocity.x) * spinMultiplier * Time.deltaTime;
         rightWheelVisual.transform.localEulerAngles = new Vector3(0, 0, rightWheelVisual.transform.localEulerAngles.z + spinSpeed);
         leftWheelVisual.transform.localEulerAngles = new Vector3(0, 0, leftWheelVisual.transform.localEulerAngles.z + spinSpeed);
        }

        }
    }
    
    
    public void resizeTrolley()
    {
        // The sprite width follows the block and its height stays 2. The collider is 0.4 narrower
        // than the block and 0.4 tall.
        mySR.size = new Vector2(myParent.blockWidth, 2);
        myBC.size = new Vector2(myParent.blockWidth-0.4f, 0.4f);

        // Setting the local position to -blockHeight/2 on y lowers the trolley by half the block's
        // height. Example: height 3 gives y = -1.5.
        Vector2 move = new Vector2(0, myParent.blockHeight / 2f);
        transform.localPosition = -move; 
        // Each wheel sits 0.5 in from the block's half-width. Example: blockWidth 4 puts the
        // wheels at x = +1.5 and -1.5.
        Vector2 trollyPosLocation = new Vector2(myParent.blockWidth / 2f - 0.5f, 0);
        rightWheel.transform.localPosition = trollyPosLocation; 
        leftWheel.transform.localPosition = -trollyPosLocation;        
    }
    
     private void OnDrawGizmos()
    {
        if (onGround)
        {
            Gizmos.color = Color.green;
        }
        else
        {
            Gizmos.color = Color.red;
        }
        Gizmos.DrawLine(transform.position + colliderOffset, transform.position + colliderOffset + Vector3.down * groundLength);
        Gizmos.DrawLine(transform.position - colliderOffset, transform.position - colliderOffset + Vector3.down * groundLength);
    }
}
