/*
 * Draws both arms as one four-point LineRenderer that runs from the front hand, through both
 * shoulders, to the back hand, rebuilt every LateUpdate. Picking up swaps from the normal hands to
 * the holding hands, and while an object is held those hands are placed at offsets on it. When the
 * front hand gets too far from its shoulder, the parent Throw component is told to release the
 * object. holdObject and dropObject both toggle the hand set, so they must alternate or the drawn
 * hands fall out of step with objectToHold.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace Character {
    public class Arms : MonoBehaviour
    {
        [Header("Arm")]
        [SerializeField] private LineRenderer robotArm;
        /// <summary>
        /// Filled in the order front hand, front shoulder, back shoulder, back hand; entries 0 and
        /// 1 also feed the stretch check.
        /// </summary>
        public Vector3[] positions = new Vector3[4];
        
        [Header("Front Hand")]
        [SerializeField] private Transform frontHand;
        [SerializeField] public Transform frontHandHolding;
        [SerializeField] private Transform frontShoulder;

        [Header("Back Hand")]
        [SerializeField] private Transform backHand;
        [SerializeField] public Transform backHandHolding;
        [SerializeField] private Transform backShoulder;

        [Header("Limits")]
        [SerializeField] private float armMaxLength = 2f;
        
        [Header("Carrying an Object")]
        [SerializeField] private GameObject normalHands;
        [SerializeField] private GameObject holdingHands;
        [SerializeField] private Transform theCharacter;
        [SerializeField] private Vector3 hand1holdingOffset;
        [SerializeField] private Vector3 hand2holdingOffset;
        /// <summary>
        /// Points at either the normal or the holding front hand; changeHands flips it together
        /// with backHandToDraw.
        /// </summary>
        private Transform frontHandToDraw;
        private Transform backHandToDraw;
        private GameObject objectToHold;
        private float armLength;
        private Throw throwScript;

        void Start()
        {
            frontHandToDraw = frontHand; //start at the front hand position as it starts on top
            backHandToDraw = backHand; //start at the back hand position
            throwScript = GetComponentInParent<Throw>();
        }

        /// <summary>
        /// Runs after every Update, so the line uses this frame's hand and shoulder positions.
        /// </summary>
        void LateUpdate()
        {
            // The holding hands are moved before their positions are copied into the line.
            if (objectToHold != null) { drawHoldingHands(); }

            //handle the line renderer
            positions[0] = frontHandToDraw.position;
            positions[1] = frontShoulder.position;
            positions[2] = backShoulder.position;
            positions[3] = backHandToDraw.position;

            robotArm.positionCount = 4;
            robotArm.SetPositions(positions);

            //make sure arm doesn't stretch too far
            armLength = Vector2.Distance(positions[0], positions[1]);

            //throw an object if the distance is greater than the limit
            if (armLength > armMaxLength)
            {
                // Vector2.Distance ignores z. For example, with armMaxLength 2 and the front hand
                // 2.5 units from the front shoulder, this branch runs every frame the gap stays
                // over 2.
                if (throwScript.currentlyAiming)
                {
                    throwScript.interaction_dropOrThrow();
                }
                else
                {
                    throwScript.throwObject(false);
                }
            }
        }

        //swap the two hands
        public void changeHands()
        {
            // The current front hand decides the direction, so each call flips the hand set,
            // whatever its state.
            if (frontHandToDraw == frontHand)
            {
                //swap the prefabs
                normalHands.SetActive(false);
                holdingHands.SetActive(true);
                
                frontHandToDraw = frontHandHolding;
                backHandToDraw = backHandHolding;
            }
            else
            {
                //change the prefabs
                holdingHands.SetActive(false);
                normalHands.SetActive(true);
                
                frontHandToDraw = frontHand;
                backHandToDraw = backHand;
            }
        }

        void drawHoldingHands()
        {
            // A negative x scale means the character is flipped, so the two offsets trade hands.
            if (theCharacter.localScale.x > 0)
            {
                // TransformDirection turns the offset with the object's rotation, so the hands
                // stay put on the object as it spins.
                frontHandHolding.position = objectToHold.transform.position + objectToHold.transform.TransformDirection(hand1holdingOffset);
                backHandHolding.position = objectToHold.transform.position + objectToHold.transform.TransformDirection(hand2holdingOffset);
            }
            else
            {
                frontHandHolding.position = objectToHold.transform.position + objectToHold.transform.TransformDirection(hand2holdingOffset);
                backHandHolding.position = objectToHold.transform.position + objectToHold.transform.TransformDirection(hand1holdingOffset);
            }
            
            //ensure the hands rotate to their holding rotation
            frontHandHolding.transform.rotation = Quaternion.Euler(0, 0, objectToHold.transform.rotation.eulerAngles.z);
            // Only the object's z angle is copied, and both hands share it.
            backHandHolding.transform.rotation = Quaternion.Euler(0, 0, objectToHold.transform.rotation.eulerAngles.z);
        }

        public void holdObject(GameObject objectFromCarry)
        {
            changeHands();
            objectToHold = objectFromCarry;
        }

        public void dropObject()
        {
            changeHands();
            objectToHold = null;
        }
    }
}
