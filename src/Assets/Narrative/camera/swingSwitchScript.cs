/*
 * Detects a hinged lever being pushed through by the player and toggles an on/off state. Every
 * frame it checks two boxes beside the parent for the character layer. It follows the hinge angle
 * in two stages per side: first swinging past swingLimit, then coming back inside passLimit. When
 * a side finishes both stages while the character is in that side's box, the switch toggles. It
 * then plays a sound and calls the parent swingSwitchOptions. The on or off sprite is reapplied
 * every frame.
 */
using UnityEngine;

public class swingSwitchScript : MonoBehaviour
{
    /// <summary>
    /// Current switch state. true plays swingLeftSFX and fires switchFlippedOff on the next flip;
    /// false plays swingRightSFX and fires switchFlippedOn.
    /// </summary>
    [SerializeField] private bool turnedOn = true;
    [SerializeField] private bool turnedOnChecker = true;
    /// <summary>
    /// Angle in degrees, as read from jointAngle, that counts as a full swing. The left side needs
    /// more than +50 and the right side less than -50.
    /// </summary>
    [SerializeField] private float swingLimit = 50;
    /// <summary>
    /// Once a side has swung, the angle coming back inside ±35 marks it as passed through.
    /// </summary>
    [SerializeField] private float passLimit = 35;
    private swingSwitchOptions myOptions;
    private HingeJoint2D myHinge;
     [SerializeField] private Transform parentTransform;
     [SerializeField] private Vector2 hingeReadout;

     [SerializeField] private Vector2 boxSize;
     [SerializeField] private Vector3 leftBoxPosition;
     [SerializeField] private Vector3 rightBoxPosition;
     [SerializeField] private bool characterLeft;
     [SerializeField] private bool characterRight;


     [SerializeField] private LayerMask characterLayer;

     [SerializeField] private Sprite onSprite;
     [SerializeField] private Sprite offSprite;
     [SerializeField] private SpriteRenderer mySR;

     [SerializeField] private bool flippedLeft;
     [SerializeField] private bool flippedChecker;

     [SerializeField] private bool hasSwungLeft;
     [SerializeField] private bool passedLeft;
     [SerializeField] private bool hasSwungRight;
     [SerializeField] private bool passedRight;

     [SerializeField] private AudioSource swingLeftSFX;
     [SerializeField] private AudioSource swingRightSFX;

    // Start is called before the first frame update
    void Start()
    {
        myHinge = GetComponent<HingeJoint2D>();
        myOptions = GetComponentInParent<swingSwitchOptions>();
    }

    // Update is called once per frame
    void Update()
    {
        hingeReadout.x = myHinge.jointAngle;
        // A cast with zero distance and a zero direction only tests what overlaps the box at its
        // start, so each call works as an overlap check.
        characterLeft = Physics2D.BoxCast(parentTransform.position + leftBoxPosition, boxSize, 0, Vector2.zero, 0, characterLayer);    
        characterRight = Physics2D.BoxCast(parentTransform.position + rightBoxPosition, boxSize, 0, Vector2.zero, 0, characterLayer);     
        
        
        // Standing on the right clears the left side's progress, and standing on the left clears
        // the right side's. Stepping back therefore cancels a half-finished swing.
        if(characterRight == true)
        {
            hasSwungLeft = false;
            passedLeft = false;
        }        
        if(characterLeft == true)
        {
            hasSwungRight = false;
            passedRight = false;
        }    
   
        if(hasSwungLeft ==false) 
        {
            // Example: the angle reaches 55 > 50, so hasSwungLeft is set. On later frames
            // passedLeft tracks whether the angle is below 35, so falling back to 30 makes it
            // true.
            hasSwungLeft = myHinge.jointAngle > swingLimit; 
        } 
        else { passedLeft = myHinge.jointAngle < passLimit; }       
        
        if(hasSwungRight ==false) 
        {
            hasSwungRight = myHinge.jointAngle < -swingLimit; 
        } 
        else { passedRight = myHinge.jointAngle > -passLimit; }

    
        
        // A flip counts only if the character is still in the left box after the swing completes.
        if(passedLeft == true && characterLeft == true)
        {
            flippedLeft = true;
            passedLeft = false;
            hasSwungLeft = false;
        }
        // A completed right-side pass also sets flippedLeft, so both sides feed the same toggle
        // below.
        if(passedRight == true && characterRight == true)
        {
            flippedLeft = true;
            passedRight = false;
            hasSwungRight = false;
        }
      
         // flippedChecker is reset to false in this block and is not set anywhere else in this
         // class. Any true flippedLeft therefore triggers exactly one toggle, and flippedLeft is
         // then cleared.
         if(flippedLeft != flippedChecker)        
        {               
            if(turnedOn == true)
            {
                swingLeftSFX.Play();
                myOptions.switchFlippedOff();
            }
             else
            {
                swingRightSFX.Play();
                myOptions.switchFlippedOn();            
            }
            
            turnedOn = !turnedOn;            
            flippedLeft = false;
            flippedChecker = false;
               
        }

     
         // The sprite is set every frame from turnedOn, so it also follows changes made to
         // turnedOn in the Inspector.
         if(turnedOn == true)
            {
                mySR.sprite = onSprite; 
            }
             else
            {
                mySR.sprite = offSprite;             
            }
     
    }
        private void OnDrawGizmos()
    {
       Gizmos.color = Color.green;
       Gizmos.DrawWireCube(parentTransform.position + leftBoxPosition, boxSize);
       Gizmos.DrawWireCube(parentTransform.position + rightBoxPosition, boxSize);

    }
}
