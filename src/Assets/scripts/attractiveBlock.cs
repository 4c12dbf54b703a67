/*
 * Attaches a block to magnet buffer zones and keeps it following them. Trigger callbacks detect
 * red or blue buffer zones and call connected. connected uses confirmConnection to decide whether
 * to enable the TargetJoint2D, and it switches the body to connectedMass. Each frame, Update aims
 * the joint at the zone and shows the highlight while inAField. For Freeform or Wheeled blocks,
 * Update also holds the block at a fixed x offset from a touched layer-20 object that shares a
 * root with the zone. Leaving the zone calls disconnected, which undoes the joint, the offset and
 * the mass, while collision callbacks track panel contact and a DOTween delay debounces its loss.
 */
using UnityEngine;
using DG.Tweening;

public class attractiveBlock : MonoBehaviour
{
    /////////////////////////////////////////////////////////////////////////////////////////////////////////
    /// This script manages the blocks that can connect to panels. 
    [Header("Components")]
    blockFunctions myFunctions;
    [SerializeField] GameObject highlightBorder;
    /// <summary>
    /// Must be assigned in the inspector, because Update and the connection methods use it without
    /// a null check.
    /// </summary>
    [SerializeField] public Rigidbody2D myRB;

    [Header("Target")]
    [SerializeField] bool establishingConnection;
    /// <summary>
    /// Taken from this GameObject in Start. confirmConnection enables it only for Horizontal
    /// blocks, and disconnected disables it.
    /// </summary>
    private TargetJoint2D myJoint;
    /// <summary>
    /// Stays false until Update records offSetX. disconnected resets it so the next contact
    /// captures a fresh offset.
    /// </summary>
    [SerializeField] bool firstContact;
    /// <summary>
    /// The touched object's x minus this block's x, taken at first contact.
    /// </summary>
    [SerializeField] float offSetX;
    /// <summary>
    /// True while a trigger on layer 7 overlaps this block.
    /// </summary>
    [SerializeField] bool onAMover;

    [Header("Other Object")]
    public GameObject touchingThisEffector;
    /// <summary>
    /// The buffer-zone object this block is attached to, where null means unattached. The trigger
    /// callbacks connect only while it is null, so the first zone wins.
    /// </summary>
    [SerializeField] GameObject objectWeAreAttractedTowards;
    /// <summary>
    /// The last layer-20 object in collision contact. It is cleared on collision exit.
    /// </summary>
    [SerializeField] GameObject objectWeAreTouching;

    [Header("States")]
    public bool inAField;                // Confirms block is in a magnet's field
    bool currentlyTouching;              // Double check to make sure not still touching a panel
    public bool touchingAPanel;          // Is this block in direct contact with a magnet panel?

    [Header("Mass")]
    [SerializeField] public float normalMass;
    [SerializeField] public float connectedMass;
    /// <summary>
    /// Seconds the collision-exit delay waits before confirmNoLongerTouching runs.
    /// </summary>
    [SerializeField] private float jointCooldown =.5f;

    [Header("Cooldown")]
    float resetTimer;



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    void Start()
    {
        // blockFunctions may sit on this object or on a parent, and Update reads its blockType
        // every frame.
        myFunctions = GetComponentInParent<blockFunctions>();
        myJoint = GetComponent<TargetJoint2D>();
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    void Update()
    {
        ////////////// Clamp the rotation
        if (!myRB.freezeRotation)
        {
            // Limits tilt to ±10 degrees whenever rotation is not frozen; a rotation of 25 becomes
            // 10.
            myRB.rotation = Mathf.Clamp(myRB.rotation, -10, 10);
        }



        ////////////// Point the joint at the object we are attracted towards
        if (objectWeAreAttractedTowards != null)
        {
            // Re-aimed every frame so the joint follows a moving zone. It only pulls while the
            // joint is enabled.
            myJoint.target = objectWeAreAttractedTowards.transform.position;
        }



        ////////////// Manage highlight border
        if (inAField == true)
        {
            highlightBorder.SetActive(true);
        }
        else
        {
            highlightBorder.SetActive(false);
        }



        /////////////// Keep this block on the same x-axis as the block they are touching
        if (myFunctions.blockType == blockFunctions.Type.Freeform || myFunctions.blockType == blockFunctions.Type.Wheeled)
        {
            // All conditions must hold: contact and attraction come from the same root object, the
            // block is touching a panel, and it is in a field.
            if (objectWeAreTouching != null && objectWeAreAttractedTowards != null && objectWeAreTouching.transform.root == objectWeAreAttractedTowards.transform.root && touchingAPanel == true && inAField == true)
            {
                if (firstContact == false)
                {
                    firstContact = true;
                    // Example: the touched object is at x 5 and the block at x 3, giving offSetX
                    // 2. If the object moves to x 6, the next frame places the block at 4.
                    offSetX = objectWeAreTouching.transform.position.x -gameObject.transform.position.x;
                }

                else
                {
                    // Writes the Rigidbody2D position directly and keeps y unchanged, so the block
                    // slides with the panel instead of being pushed by physics.
                    myRB.position = new Vector2(objectWeAreTouching.transform.position.x - offSetX, transform.position.y);
                }
            }
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void establishConnection()
    {     
    }



    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void turnOff()
    {
        // Hides only the border and leaves inAField untouched, so the next Update shows it again
        // while still in a field.
        highlightBorder.SetActive(false);
    }


    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void connected(GameObject magnetTransform)
    {
        // Only do the check on horizontal blocks:
        if (myFunctions.blockType == blockFunctions.Type.Horizontal)
        {
            // Check if this connection is coming from a panel that makes a platform, if yes, leave the TargetJoint off
            if (magnetTransform.GetComponentInParent<PanelConnectionData>() != null)
            {
                if (magnetTransform.GetComponentInParent<PanelConnectionData>().makePlatform)
                {
                    confirmConnection(magnetTransform, false);
                }

                else
                {
                    confirmConnection(magnetTransform, true);
                }
            }

            else
            {
                // A horizontal block whose zone has no PanelConnectionData in its parents gets the
                // joint.
                confirmConnection(magnetTransform, true);
            }
        }

        // Turn only on the magnet part if it's a "connectToMe"
        else
        {
            // Vertical, Freeform and Wheeled blocks never get the joint enabled here. They only
            // record the zone and take connectedMass.
            confirmConnection(magnetTransform, false);
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    void confirmConnection(GameObject magnetTransform, bool turnOnTargetJoint)
    {
        if (turnOnTargetJoint)
        {
            // The joint is only switched on here, never off; disabling happens in disconnected.
            myJoint.enabled = true;
        }

        objectWeAreAttractedTowards = magnetTransform;
        myRB.mass = connectedMass;
    }



    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void disconnected()
    {
        // Restores the unattached state fully, so a later zone can connect and the x offset is
        // captured afresh from the next contact.
        myJoint.enabled = false;
        objectWeAreAttractedTowards = null;
        firstContact = false;
        offSetX = 0;
        myRB.mass = normalMass;
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnTriggerEnter2D(Collider2D collision)
    {
        ////---------------------------------------------------------------------------------------------------------------------------------
        ///Confirm if this block is in a magnetic field
        if (collision.gameObject.tag == "Red Buffer Zone" || collision.gameObject.tag == "Blue Buffer Zone")
        {
            // Ignored while already attached, so a second overlapping zone cannot take the block
            // over.
            if (objectWeAreAttractedTowards == null)
            {
                connected(collision.gameObject);
            }
        }

        ////---------------------------------------------------------------------------------------------------------------------------------
        ///Confirm if this block is of a moving object 
        if (collision.gameObject.layer == 7)
        {
            onAMover = true;
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnTriggerStay2D(Collider2D collision)
    {
        ///////////////// Confirm if this block is in a magnetic field /////////////////// 
        if (collision.gameObject.tag == "Red Buffer Zone" || collision.gameObject.tag == "Blue Buffer Zone")
        {
            // Only the stay callback sets inAField, so the highlight appears from the first stay
            // after entry.
            inAField = true;

            if (objectWeAreAttractedTowards == null)
            {
                // Reconnects to any still-overlapping zone after a disconnect, for example after
                // leaving one of two overlapping zones.
                connected(collision.gameObject);
            }
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnTriggerExit2D(Collider2D collision)
    {
        /////////////////// Confirm if this block is in a magnetic field /////////////////// 
        if (collision.gameObject.tag == "Red Buffer Zone" || collision.gameObject.tag == "Blue Buffer Zone")
        {
            // Only leaving the zone the block is attached to disconnects it. Leaving any other
            // zone does nothing here.
            if (collision.gameObject == objectWeAreAttractedTowards)
            {
                disconnected();
            }

            if (objectWeAreAttractedTowards == null)
            {
                // inAField stays true while attached to another zone. If another zone still
                // overlaps, OnTriggerStay2D sets it again.
                inAField = false;
            }
        }


        /////////////////// Confirm if this block is of a moving object /////////////////// 
        if (collision.gameObject.layer == 7)
        {
            onAMover = false;
        }
    }



    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 20)
        {
            objectWeAreTouching = collision.gameObject;
            currentlyTouching = true;
            touchingAPanel = true;
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 20)
        {
            // Contact is re-asserted every physics step, which overrides a pending loss of contact
            // before the delay ends.
            objectWeAreTouching = collision.gameObject;
            currentlyTouching = true;
            touchingAPanel = true;
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 20)
        {
            objectWeAreTouching = null;
            currentlyTouching = false;

            // Safety cut off
            resetTimer = 0;
            // Tweens resetTimer from 0 to 10 over jointCooldown seconds, purely as a timer. Only
            // the OnComplete callback after the delay matters.
            DOTween.To(() => resetTimer, x => resetTimer = x, resetTimer + 10f, jointCooldown).OnComplete(confirmNoLongerTouching);
        }
    }



    //////////////////////////////////////////////////////////////////////////////////////////////////////////////
    private void confirmNoLongerTouching()
    {
        // If a collision enter or stay set currentlyTouching again during the delay, panel contact
        // is kept.
        if (currentlyTouching == false)
        {
            touchingAPanel = false;
            establishingConnection = false;
        }
    }



    private void OnDestroy()
    {
        // Kills DOTween tweens whose id or target is this GameObject.
        DOTween.Kill(gameObject);
    }
}
