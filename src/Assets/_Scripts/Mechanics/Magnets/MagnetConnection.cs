/*
 * Attaches this magnet to a surface whose tag equals attatchTo when it collides with it while a
 * circle overlap finds a panel-layer surface nearby. It keeps the magnet attached until that
 * overlap is lost. Connecting makes the body kinematic and parents it to the surface. When the
 * surface carries PanelConnectionData, connecting also applies that panel's position, rotation,
 * pickup, platform and collision rules. Update re-applies the pickup and platform rules each frame
 * and disconnects when the overlap fails. DisconnectMagnet reverses the connection, queues a
 * bounce that FixedUpdate applies, and starts a short cooldown that OnCollisionEnter2D honours
 * before reconnecting.
 */
using UnityEngine;

public class MagnetConnection : MonoBehaviour
{
    [Header("Components")]
    private MagnetJuice juiceScript;
    private FixedJoint2D myJoint;
    private Rigidbody2D myRB;
    [SerializeField]
    private GameObject myPlatform;
    [SerializeField]
    private GameObject myPickUp;
    private MagnetAttraction attractScript;
    private Character.Throw throwScript;
    [SerializeField]
    private GameObject myPoles;
    /// <summary>
    /// Layer of myPoles saved by connectMagnet and restored by DisconnectMagnet; the poles sit on
    /// layer 1 while connected.
    /// </summary>
    private int myPolesBackup;

    /// <summary>
    /// Set only while the connected panel asks for forced rotation; FixedUpdate then copies
    /// targetObject's z angle on every physics step.
    /// </summary>
    private bool forceRotation;
    private float rotationData;
    /// <summary>
    /// The surface currently attached to; it is set by connectMagnet and set to null by
    /// DisconnectMagnet.
    /// </summary>
    private GameObject targetObject;

    private void Start()
    {
        myJoint = GetComponent<FixedJoint2D>();
        myRB = GetComponent<Rigidbody2D>();
        throwScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Character.Throw>();
        attractScript = GetComponent<MagnetAttraction>();
        juiceScript = GetComponentInChildren<MagnetJuice>();
    }

    [Header("Connection")]
    [SerializeField]
    public string attatchTo = "Metallic Blue";
    public bool connected;
    /// <summary>
    /// Panel collider whose contacts with this magnet and its platform are ignored while attached;
    /// DisconnectMagnet turns those contacts back on.
    /// </summary>
    private Collider2D connectedCollider;
    [SerializeField]
    private float mightyOffset = 1.25f;

    private void Update()
    {
        // A cast with zero direction and zero distance acts as an overlap test: it is true when
        // any collider in panelSurfaces lies within checkRadius of the centre.
        touchingMagneticSurface = Physics2D.CircleCast(transform.position, checkRadius, Vector2.zero, 0, panelSurfaces);

        //Disconnect Cooldown
        if (Time.time >= disconnectCooldown)
        {
            coolingDownDisconnect = false;
        }

        //Force back to position on ground if connected and at the bottom
        if(connectedAndHittingGround)
        {
            // Holds the magnet where it touched layer-3 ground while attached, overriding the
            // parent's motion until it disconnects.
            transform.position = connectedAndHittingGroundPosition;
        }

        //Disconnect if no longer connected
        if(connected && !touchingMagneticSurface)
        {
            // Passing true lets the panel know the magnet has left.
            DisconnectMagnet(true);
        }

        if(connected)
        {
            // Panel rules are re-applied every frame so changes to the panel's flags take effect
            // while attached; with no PanelConnectionData, currentPanelData is null and nothing
            // here runs.
            if(currentPanelData != null)
            {
                // A stealing panel releases the magnet from the player through throwObject(false)
                // and hides the pickup object so it can't be grabbed back.
                if (currentPanelData.stealMagnet)
                {
                    if (attractScript.beingHeld)
                    {
                        throwScript.throwObject(false);
                    }

                    myPickUp.SetActive(false);
                }

                else if (!currentPanelData.makePlatform)
                {
                    myPickUp.SetActive(true);
                }

                if (currentPanelData.makePlatform)
                {
                    myPlatform.SetActive(true);
                }

                else
                {
                    myPlatform.SetActive(false);
                }
            }
        }
    }

    public bool touchingMagneticSurface;
    public float checkRadius;
    public LayerMask panelSurfaces;

    [Header("Disconnection")]
    [SerializeField]
    private float bouceBack = 1f;
    private bool desireBounce;

    [Header("Cooldowns")]
    [SerializeField]
    private float disconnectCooldown;
    private bool coolingDownDisconnect;
    public bool disconnectCooldownOver;

    [Header("Impact")]
    [SerializeField]
    private LayerMask createsImpactSFX;
    public bool connectedAndHittingGround;
    public Vector3 connectedAndHittingGroundPosition;


    private void FixedUpdate()
    {
        if(desireBounce)
        {
            // The impulse is transform.up plus down, scaled by -bouceBack. With bouceBack 1 and up
            // = (1,0) it is (-1,1). An upright magnet with up = (0,1) gets zero, since the two
            // vectors cancel.
            myRB.AddForce((transform.up + Vector3.down) * -bouceBack, ForceMode2D.Impulse);
            desireBounce = false;
        }

        //Force Rotate
        if (forceRotation)
        {
            // Within DisconnectMagnet, forceRotation is cleared before targetObject is set to
            // null, so this step does not read a cleared target.
            transform.rotation = Quaternion.Euler(0, 0, targetObject.transform.eulerAngles.z);
        }
    }

    private void connectMagnet(GameObject collision)
    {
        juiceScript.connectEffects();

        connected = true;
        disconnectCooldownOver = false;

        // Saved before being overwritten so DisconnectMagnet can restore it.
        myPolesBackup = myPoles.layer;

        myPoles.layer = 1;

        targetObject = collision;

        // A kinematic body ignores gravity and forces; full kinematic contacts keep collision
        // callbacks coming from static and kinematic bodies while attached.
        myRB.isKinematic = true;
        myRB.useFullKinematicContacts = true;
        myRB.velocity = Vector2.zero;

        // Parenting lets the magnet ride the surface; the local positions set in
        // takeConnectionData are in this parent's space.
        transform.parent = targetObject.transform;

        //See if EM has the deets!
        if(targetObject.GetComponent<PanelConnectionData>() != null)
        {
            takeConnectionData();
        }

        attractScript.setMagnetGravity(true);

    }

    [Header("Connection Data")]
    private PanelConnectionData currentPanelData;
    public bool debugStealMagnet;
    public bool debugMakePlatform;

    /// <summary>
    /// Reads the panel's rules once on attach, registers this magnet with the panel, and snaps the
    /// magnet's position and rotation.
    /// </summary>
    private void takeConnectionData()
    {
        currentPanelData = targetObject.GetComponent<PanelConnectionData>();

        currentPanelData.connectMagnet(this);

        //Position
        //If we need a pre-designated point
        if (currentPanelData.forcePositionOnPanel || currentPanelData.forceDistanceFromPanel || currentPanelData.constrainPositionInRange)
        {
            // Built in the parent's local space; any axis that isn't forced keeps its current
            // local value. Example: a forced x of 2, a free y of 0.6 and a range of (-1,1) give
            // (1, 0.6), or (1, -0.65) for a mighty magnet.
            Vector2 localMagnetPos;

            //Flat Position
            if(currentPanelData.forcePositionOnPanel)
            {
                localMagnetPos.x = currentPanelData.connectionPointPosition;
            }

            else
            {
                localMagnetPos.x = transform.localPosition.x;
            }

            //Depth Position
            if(currentPanelData.forceDistanceFromPanel)
            {
                localMagnetPos.y = currentPanelData.connectionPointDistance;
            }

            else
            {
                localMagnetPos.y = transform.localPosition.y;
            }

            if(currentPanelData.constrainPositionInRange)
            {
                localMagnetPos.x = Mathf.Clamp(localMagnetPos.x, currentPanelData.positionRange.x, currentPanelData.positionRange.y);
            }

            //Deal with mighty
            if (attractScript.isMighty)
            {
                localMagnetPos.y = localMagnetPos.y - mightyOffset;
            }

            transform.localPosition = localMagnetPos;
        }

        //Rotation
        //Force to Rotation
        if (currentPanelData.forceRotation)
        {
            // Rotation is frozen so physics can't turn the magnet while FixedUpdate copies the
            // target's angle.
            myRB.freezeRotation = true;
            forceRotation = true;
        }

        //Force to Nearest 90
        if (currentPanelData.forceRotateToNearest90)
        {
            // Snaps z to the nearest multiple of 90: 130 gives 1.44, which rounds to 1, so 90; 350
            // gives 3.89, which rounds to 4, so 360.
            float forceZ = Mathf.Round(transform.eulerAngles.z / 90) * 90;
            transform.rotation = Quaternion.Euler(0, 0, forceZ);
        }

        //If magnet steal is true :o
        if (currentPanelData.stealMagnet)
        {
            if (attractScript.beingHeld)
            {
                throwScript.throwObject(false);
            }

            myPickUp.SetActive(false);
        }

        //If Platform Needs Enabling
        if (currentPanelData.makePlatform)
        {
            // Platform mode also takes the magnet out of the player's hands and hides its pickup.
            myPlatform.SetActive(true);

            if (attractScript.beingHeld)
            {
                throwScript.throwObject(false);
            }

            myPickUp.SetActive(false);
        }

        if(currentPanelData.mightyMagnet)
        {
            // Mighty panels move the magnet to layer 15 and skip the collision ignoring below;
            // DisconnectMagnet later resets the layer to 21 or 6.
            gameObject.layer = 15;
        }

        else
        {
            //Not mighty, but will block player movement
            connectedCollider = currentPanelData.panelCollider;

            //Ignore collisions with the connected panel
            Physics2D.IgnoreCollision(connectedCollider, GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(connectedCollider, myPlatform.GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// Does nothing unless connected, so repeated calls are harmless. Passing false for
    /// changeColour skips telling the panel.
    /// </summary>
    public void DisconnectMagnet(bool changeColour)
    {
        if(connected)
        {
            //Remove Ignored Colliders
            if (connectedCollider != null)
            {
                Physics2D.IgnoreCollision(connectedCollider, GetComponent<Collider2D>(), false);
                Physics2D.IgnoreCollision(connectedCollider, myPlatform.GetComponent<Collider2D>(), false);
            }

            myRB.freezeRotation = false;
            forceRotation = false;

            myRB.isKinematic = false;

            if(changeColour && currentPanelData != null)
            {
                targetObject.GetComponent<PanelConnectionData>().disconnectMagnet(this);
            }

            targetObject = null;
            
            if(attractScript.isMighty)
            {
                gameObject.layer = 21;
            }
            
            else
            {
                gameObject.layer = 6;
            }

            // Unparenting releases the magnet into world space with a dynamic body again.
            transform.parent = null;

            // A magnet held to the ground only clears that hold; any other disconnection queues
            // the bounce impulse for the next FixedUpdate.
            if(connectedAndHittingGround)
            {
                connectedAndHittingGround = false;
            }

            else
            {
                desireBounce = true;
            }

            myPlatform.SetActive(false);
            myPickUp.SetActive(true);

            connected = false;

            myPoles.layer = myPolesBackup;

            coolingDownDisconnect = true;
            // Blocks OnCollisionEnter2D from reconnecting for 0.02 s.
            disconnectCooldown = Time.time + 0.02f;

            juiceScript.disconnectEffects();

            attractScript.setMagnetGravity(false);

            // Cleared last, so Update stops re-applying panel rules.
            currentPanelData = null;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Unlike OnCollisionEnter2D, this path ignores the disconnect cooldown, so a magnet still
        // resting on a matching surface reconnects while the overlap is true.
        if (collision.gameObject.tag == attatchTo)
        {
            if (touchingMagneticSurface)
            {
                if (!connected)
                {
                    connectMagnet(collision.gameObject);

                    // Stays false until the cast at the start of the next Update refreshes it.
                    touchingMagneticSurface = false;
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //IMPACT SFX
        if (!connected && (createsImpactSFX == (createsImpactSFX | (1 << collision.gameObject.layer))))
        {
            // A vertical relative speed above 20 in either direction counts as a large impact.
            if ((collision.relativeVelocity.y > 20) || (collision.relativeVelocity.y < -20))
            {
                juiceScript.landEffects(true);
            }

            else
            {
                juiceScript.landEffects(false);
            }
        }

        if (collision.gameObject.tag == attatchTo)
        {
            if (!connected && !coolingDownDisconnect)
            {
                connectMagnet(collision.gameObject);
            }
        }

        if (connected && (collision.gameObject.layer == 3))
        {
            connectedAndHittingGround = true;
            // Records the world position at the moment an attached magnet touches layer 3; Update
            // then holds it there.
            connectedAndHittingGroundPosition = transform.position;
        }
    }

    private void OnDrawGizmos()
    {
        // Red while the overlap finds a panel surface and green otherwise; the line marks one unit
        // along world up.
        if (touchingMagneticSurface)
        {
            Gizmos.color = Color.red;
        }

        else
        {
            Gizmos.color = Color.green;
        }

        Gizmos.DrawWireSphere(transform.position, checkRadius);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + (Vector3.up * 1f));
    }
}
