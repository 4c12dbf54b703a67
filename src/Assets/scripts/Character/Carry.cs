using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Character
{
    /// <summary>
    /// Tracks pickups in trigger range and picks the one nearest the eye on request. It attaches
    /// the chosen object with the HingeJoint2D and keeps the joint's angle limits updated while
    /// carrying.
    /// </summary>
    public class Carry : MonoBehaviour
    {
        [Header("Components")]
        [SerializeField][Tooltip("Transform on character's eye for detecting nearby objects")] private Transform eye;
        [SerializeField][Tooltip("Indicator Prefab")] private GameObject indicatorPrefab;
        private GameObject theObjectIndicator;
        [SerializeField][Tooltip("Script for drawing arms and hands")] private Arms armScript;
        private Throw throwScript;
        private HingeJoint2D myJoint;
        private Juice juiceScript;
        private UseMagnet useMagnetScript;
        
        [Header("Cooldowns")]
        [SerializeField][Tooltip("Time buffer before entering pickup zone")] private float pickupBuffer = 0.15f;
        [SerializeField][Tooltip("Time buffer after leaving pickup zone")] private float pickupCoyote = 0.1f;
        private float pickupBufferCounter;
        private float justPickedUp;
        /// <summary>
        /// Cleared on pickup. Update sets it again once Time.time reaches justPickedUp.
        /// </summary>
        [Tooltip("Stops us immediately throwing the magnet on pickup")] public bool pickUpTimePassed = true;

        [Header("Juice")]
        [SerializeField] public Vector2 angleLimits;
        [SerializeField] public Vector2 angleLimitsMighty;
        [SerializeField] public Vector2 aimLimits;
        [SerializeField] public Vector2 aimLimitsMighty;
        [SerializeField] public Vector2 bufferLimits;

        [Header("Pickups")]
        public List<GameObject> nearbyPickups;
        public GameObject theObject;
        public bool carryingAnObject;
        public bool desiredPickup;
        public float mightyPickupTimer;
        
        [Header("The Magnet I'm Holding")]
        public Vector2 theObjectGravity;
        public bool holdingARedMagnet = true;
        public MagnetAttraction magnetData;
        public bool holdingAnAttractedMagnet;
        public bool holdingAConnectedMagnet;
        public bool holdingAThrowableMagnet;
        public bool holdingAMightyMagnet;

        private IEnumerator coroutine;

        void Start()
        {
            // The indicator is a separate instance, moved by setting its position rather than by
            // parenting.
            theObjectIndicator = Instantiate(indicatorPrefab);
            myJoint = GetComponent<HingeJoint2D>();
            throwScript = GetComponent<Throw>();
            juiceScript = GetComponentInChildren<Juice>();
            useMagnetScript = GetComponent<UseMagnet>();
        }

        public void OnPickup(InputAction.CallbackContext context)
        {
        }

        void Update()
        {
            // This is a global physics setting for layers 6 and 21, rewritten every frame. It
            // affects every object on those layers, not just this character.
            if (carryingAnObject){Physics2D.IgnoreLayerCollision(6, 21, true);} //ignore if we're carrying something able
            else {Physics2D.IgnoreLayerCollision(6, 21, false);} //don't ignore ever otherwise

            //either look for nearby objects, or handle the one you're carrying
            if (!carryingAnObject && !throwScript.justThrown)
            {
                findNearestObject(); //find the nearest object

                //if we really want to pick it up
                if (desiredPickup)
                {
                    // A pickup request stays alive for pickupBuffer seconds, so it can still
                    // succeed when an object comes into range shortly after the press. Time only
                    // counts while not carrying and not just thrown.
                    pickupBufferCounter += Time.deltaTime;

                    if (!carryingAnObject)
                    {
                        pickupObject(); //run the pickup function
                    }

                    if (pickupBufferCounter > pickupBuffer)
                    {
                        desiredPickup = false;
                        pickupBufferCounter = 0;
                    }
                }
            }
            
            //either handle the object & look to set up the magnet
            else
            {
                // This branch also runs right after a throw while nothing is carried, so the
                // limits keep updating then.
                setLimits(); //set our anglar limits when holding an object

                //update stuff about the magnet
                if (magnetData != null)
                {
                    holdingAConnectedMagnet = magnetData.currentlyConnected;
                    holdingAnAttractedMagnet = magnetData.beingAttracted;
                    holdingARedMagnet = magnetData.magnetIsRed;
                    holdingAMightyMagnet = magnetData.isMighty;
                }

                else
                {
                    // Only these two flags reset for non-magnets. The red and mighty flags keep
                    // the values from the last magnet held.
                    holdingAConnectedMagnet = false;
                    holdingAnAttractedMagnet = false;
                }
            }

            if (Time.time >= justPickedUp)
            {
                pickUpTimePassed = true;
            }

            //if we're holding a mighty magnet, and our cursor is still out, cancel.
            if (holdingAMightyMagnet && holdingAnAttractedMagnet) {useMagnetScript.cancelDrawIn();}
        }

        
        /// <summary>
        /// Priority is: an attracted magnet, then aiming, then mighty, then normal. Example: with
        /// angleLimits (30, 45), facing right gives min 30 and max -45, and facing left gives min
        /// -30 and max 45.
        /// </summary>
        private void setLimits()
        {
            var limits = myJoint.limits;
            // Stays (0, 0) when aiming with tooWeak set and no mighty magnet, which pins the joint
            // at zero.
            Vector2 setLimits = new Vector2();

            if (magnetData != null && magnetData.beingAttracted) {setLimits = bufferLimits;} //bigger limits when carrying
            else if (throwScript.currentlyAiming) //smaller limits when aiming
            {
                if (holdingAMightyMagnet) {setLimits = aimLimitsMighty;}
                else if (!throwScript.tooWeak) {setLimits = aimLimits;} //bigger limits when carrying
            }
            else if (holdingAMightyMagnet){setLimits = angleLimitsMighty;} //normal limits if carrying
            else {setLimits = angleLimits;} //normal limits if carrying

            if (transform.localScale.x > 0)
            {
                limits.min = setLimits.x;
                limits.max = -setLimits.y;
            }
            else
            {
                limits.min = -setLimits.x;
                limits.max = setLimits.y;
            }
            
                                    
            // JointAngleLimits2D is a struct, so the edited copy must be assigned back.
            myJoint.limits = limits;
        }

        //this function finds the nearest object
        private void findNearestObject()
        {
            if (!carryingAnObject) //don't search for one if we're already carrying one
            {
                //if we have any pickups nearby
                if (nearbyPickups.Count > 0)
                {
                    // With one pickup, it is chosen without a distance check.
                    if (nearbyPickups.Count == 1) //if there's only one, grab it
                    {
                        theObject = nearbyPickups[0];
                    }

                    else //else go through the list & keep track of which object is closest
                    {
                        // Objects farther than this start value are never chosen, and theObject
                        // then keeps its previous value.
                        float currentClosestDistance = 100000;

                        foreach (GameObject possibleObject in nearbyPickups) 
                        {
                            float currentDist = Vector2.Distance(eye.position, possibleObject.transform.position); //calculate distance to this object

                            //if this is the closest object we've found so far, store it.
                            if (currentClosestDistance > currentDist)
                            {
                                theObject = possibleObject;
                                currentClosestDistance = currentDist;
                            }
                        }
                    }

                    if (theObject != null) 
                    {
                        theObjectIndicator.SetActive(true);
                        theObjectIndicator.transform.position = theObject.transform.position;
                    } //show the indicator
                } 
                
                //else no nearby objects
                else
                {
                    // Clearing it here keeps the indicator and pickupObject from acting on an
                    // object that has left range.
                    theObject = null; //just to be safe
                    theObjectIndicator.SetActive(false);
                }
            }
        }

        public void pickupObject()
        {
            if (theObject != null)
            {
                //deal with insta-drop items like batteries & lamps
                if (theObject.GetComponent<MagnetAttraction>() == null && theObject.GetComponent<otherPickupScript>().instaDrop)
                {
                    // Every non-magnet pickup must have otherPickupScript. Insta-drop items are
                    // only notified and never joined to the hand, so carryingAnObject stays false.
                    theObject.GetComponent<otherPickupScript>().grabbed();
                    desiredPickup = false;
                    theObjectIndicator.SetActive(false);
                    nearbyPickups.Clear();

                    //reset pickup buffer
                    pickupBufferCounter = 0;
                
                    return; //go no further!
                }

                pickUpTimePassed = false; //throw cooldown at the start
                // Throwing stays blocked until one Input System defaultHoldTime after pickup.
                justPickedUp = Time.time + InputSystem.settings.defaultHoldTime;
                

                //tell the other scripts we're carrying something now
                armScript.holdObject(theObject);
                juiceScript.grabEffects();

                //make sure the object's rotation is flat before attaching
                theObject.GetComponent<Rigidbody2D>().SetRotation(0);
                
                //connect the object to the player's hand
                myJoint.connectedBody = theObject.GetComponent<Rigidbody2D>();
                // The body is connected before the joint is enabled, so the joint never runs
                // without a target.
                myJoint.enabled = true; //turn on the joint
                
                //grab the magnet data if it's a magnet
                if (theObject.GetComponent<MagnetAttraction>() != null) 
                {
                    magnetData = theObject.GetComponent<MagnetAttraction>();
                    magnetData.PickUp("Character", 2); //talk to the character layer so we don't collide

                    useMagnetScript.storeMagnet(theObject); //save it in our tool script as well

                    holdingAThrowableMagnet = true;
                } 
                else //if we're carrying an object, make sure we know it's not a robot
                {
                    theObject.GetComponent<otherPickupScript>().grabbed();
                    
                    holdingAThrowableMagnet = false;
                }
                
                //calc the objet's gravity - we need to add this as we've removed some from the rigidbody globally
                if (theObject != null) {
                    // Example: gravity y of -9.81 with a gravityScale of 2 gives (0, -19.62).
                    theObjectGravity = new Vector2(0f, Physics2D.gravity.y * theObject.GetComponent<Rigidbody2D>().gravityScale);
                }
                
                carryingAnObject = true;
                desiredPickup = false;
                theObjectIndicator.SetActive(false);
                // The list is rebuilt by OnTriggerStay2D while objects remain in range.
                nearbyPickups.Clear();

                //reset pickup buffer
                pickupBufferCounter = 0;
            }
        }

        public void dropObject()
        {
            if (theObject != null)
            {
                // Dropping goes through throwObject(false), the same call used when the arm
                // overstretches.
                throwScript.throwObject(false);
            }
        }
        
        //keep track of pickups that are in range
        public void OnTriggerStay2D(Collider2D collision)
        {
            //if it isn't in the list already and it's on the pickup layer, add it
            if (collision.gameObject.layer == 9 && !nearbyPickups.Contains(collision.gameObject.transform.parent.gameObject))
            {
                // Runs every physics step, and Contains keeps out duplicates. The parent object is
                // stored, so layer 9 trigger colliders must sit on a child object.
                nearbyPickups.Add(collision.gameObject.transform.parent.gameObject);
            }
        }

        //if a pickup leaves range, remove it after a short delay
        public void OnTriggerExit2D(Collider2D collision)
        {
            // Removal waits pickupCoyote seconds. The field keeps only the latest coroutine, but
            // earlier ones still run.
            if (collision.gameObject.layer == 9 && nearbyPickups.Contains(collision.gameObject.transform.parent.gameObject))
            {
                coroutine = waitAndThenRemove(collision.gameObject.transform.parent.gameObject);
                StartCoroutine(coroutine);
            }
        }

        private IEnumerator waitAndThenRemove(GameObject toRemove)
        {
            yield return new WaitForSeconds(pickupCoyote);

            // If the object re-entered during the wait, it is still removed here and then re-added
            // by the next OnTriggerStay2D.
            nearbyPickups.Remove(toRemove);
        }
    }
}
