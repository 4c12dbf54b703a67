/*
 * Turns gamepad stick or mouse input into a throw direction and launches the carried object with
 * it. Input callbacks store the raw direction in dir_fromStick and switch between quick throw and
 * aiming. Each frame, Update runs aimThrow to derive dir_Actual according to the hold, toggle,
 * stay and snap options read from the Manager, and LateUpdate then has Points draw the arc and
 * turns the aimer. Release decisions only set desireThrow; FixedUpdate performs the launch, which
 * sets the body's velocity and clears the shared carrying flags on Carry. After each throw,
 * justThrown holds this state for justThrownBuffer seconds, and then direction and force reset to
 * quick-throw values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;

namespace Character
{
    public class Throw : MonoBehaviour
    {
        [Header("Components")]
        [Tooltip("Script for handling drawing of trajectory points")]
        [SerializeField] Points pointsScript;
        [Tooltip("Script for drawing arms and hands")]
        [SerializeField] Arms armScript;
        Camera currentCamera;
        HingeJoint2D myJoint;
        Carry carryScript;
        Move moveScript;
        UseMagnet useScript;

        /// <summary>
        /// Recomputed every Update from Carry. While it is true, LateUpdate skips drawing the
        /// trajectory and the aimer is hidden.
        /// </summary>
        public bool magnetIsMighty = false;
        [Header("Aiming Arrow")]
        [Tooltip("Aimer GameObject")]
        [SerializeField] GameObject aimer;
        [Tooltip("Aimer Sprite Renderer")]
        [SerializeField] SpriteRenderer aimerSpriteR;
        [Tooltip("Aimer Sprite")]
        [SerializeField] Transform aimerSprite;

        [Header("Directions")]
        [Tooltip("Direction to use when first aiming, set by me")]
        [SerializeField] Vector2 dir_Default;
        [Tooltip("Direction to use when first aiming, used in code")]
        Vector2 dir_DefaultToUse;
        [Tooltip("Direction, read from analogue stick or mouse")]
        Vector2 dir_fromStick;
        [Tooltip("Direction with sensitivity, from previous frame, in late update")]
        Vector2 dir_lastFrame;
        [Tooltip("Direction with sensitivity, from the current frame, in update")]
        Vector2 dir_currentFrame;
        [Tooltip("The final direction, used for calculating actual throw physics")]
        [HideInInspector] public Vector2 dir_Actual;
        [Tooltip("Distance between stick and centre of stick")]
        public float stickDistance;
        public bool currentlyAiming;

        [Header("Trajectory")]
        [Tooltip("Where the starting point of the trajectory is")]
        public Transform trajectoryStartingPoint;
        /// <summary>
        /// Set once the gamepad stick moves during an aim. Until then the default direction is used
        /// and the aimer is drawn at full length.
        /// </summary>
        bool stickTouched;
        [Tooltip("How often the trajectory updates")]
        [SerializeField] float wibbleFilter;
        [Tooltip("What layers will block the object from being thrown")]
        [SerializeField] LayerMask collisionCheck;
        /// <summary>
        /// True when the throw button was pressed while something was already carried. Only then
        /// does a release drop or throw, so the release that ends a pickup press does not throw.
        /// </summary>
        bool pickupConfirmed;

        [Header("Cooldowns and Cancels")]
        [Tooltip("Time buffer after throwing magnet")]
        [SerializeField] float justThrownBuffer = 0.15f;
        /// <summary>
        /// Starts the post-throw buffer that Update counts down, and keeps aimThrow from
        /// overwriting dir_Actual with a quick-throw direction during that buffer.
        /// </summary>
        [HideInInspector] public bool justThrown;
        float justThrownBufferCounter;
        [Tooltip("The size of the cancel zone")]
        [SerializeField] float cancelZone;
        public bool cancelTheThrow;
        public bool canMoveAfterThrowing = true;
        public bool standStill;

        [Header("Magnet Juice")]
        [Tooltip("How close the stick can be to stop animation")]
        [SerializeField] float weakZone = 0.4f;

        public bool tooWeak;
        Juice juiceScript;

        [Header("Throwing")]
        [Tooltip("Force we throw the magnet when aiming")]
        [SerializeField] float aimThrowForce = 20f;
        [Tooltip("Force we throw the magnet on a quick throw")]
        [SerializeField] float quickThrowForce = 10f;
        [SerializeField] bool useQuickthrow = true;
        /// <summary>
        /// Holds the quick-throw force by default and the aim force while aiming. Points reads it,
        /// so the drawn arc matches the launch speed.
        /// </summary>
        public float throwForce;

        /// <summary>
        /// Set by input callbacks and consumed by FixedUpdate, so each request produces a single
        /// throw on the physics step.
        /// </summary>
        bool desireThrow;

        [Header("Options")]
        optionsManagement optionsManagementScript;
        [Tooltip("How much the direction changes upon movement")]
        [SerializeField] float sensitivity;
        /// <summary>
        /// Direction components are rounded to steps of 1/sensitivity. Snap mode uses 5, which
        /// gives 0.2 steps (0.73 becomes 0.8); the other mode uses 1000, which gives 0.001 steps.
        /// </summary>
        [SerializeField] float highSensitivty = 5;
        [SerializeField] float lowSensitivty = 1000;
        bool ax_ControlTypeToggle, ax_ControlTypeStay, ax_showQuickArrow;
        /// <summary>
        /// The smallest frame-to-frame drop in stick magnitude that stay mode treats as the stick
        /// returning to centre.
        /// </summary>
        float ax_misreadFilter = 0.01f;

        [Header("Other Controls")]
        public bool usingGamepad;
        /// <summary>
        /// Moving away from centre cannot unfreeze the stay-mode aim before this time.
        /// </summary>
        float ax_tinyCooldown;
        bool ax_returnedToCentre;

        /// <summary>
        /// The number of seconds the player is held still after a toggle-mode gamepad throw.
        /// </summary>
        float timeBeforeCanRunAgain = 0.5f;

        Coroutine coroutine;

        void Start()
        {
            GameObject manager = GameObject.FindGameObjectWithTag("Manager");
            // Without a Manager the options are never read, so the ax_ flags stay false and
            // sensitivity keeps its serialized value.
            if (manager != null)
            {
                optionsManagementScript = manager.GetComponentInChildren<optionsManagement>();
            }

            myJoint = GetComponent<HingeJoint2D>();
            carryScript = GetComponent<Carry>();
            moveScript = GetComponent<Move>();
            useScript = GetComponent<UseMagnet>();

            juiceScript = GetComponentInChildren<Juice>();
            // Replaces any inspector value with the renderer found under the aimer.
            aimerSpriteR = aimer.GetComponentInChildren<SpriteRenderer>();

            currentCamera = Camera.main;
            // Throws start as quick throws until an aim begins.
            throwForce = quickThrowForce;
        }

        public void OnMovement(InputAction.CallbackContext value)
        {
            // Only gamepad input writes here; the mouse direction comes from OnMouseMovement.
            if (usingGamepad == true)
            {
                dir_fromStick = value.ReadValue<Vector2>();
                if (currentlyAiming)
                {
                    stickTouched = true;
                }
                else
                {
                    // A centred stick while not aiming releases the stand-still that was set at
                    // the start of a throw press.
                    if (dir_fromStick == Vector2.zero)
                    {
                        standStill = false;
                    }
                }
            }
        }

        public void OnMouseMovement(InputAction.CallbackContext value)
        {
            if (Camera.main != null)
            {
                //calculating the mouse position on screen
                Vector2 actualReadPos = currentCamera.ScreenToWorldPoint(value.ReadValue<Vector2>());
                //Calculating the player's position on screen
                Vector2 playerPosition = new Vector2(trajectoryStartingPoint.position.x, trajectoryStartingPoint.position.y);
                //Combining the two to get the direction we want
                Vector2 readDirVector = actualReadPos - playerPosition;
                // Dividing by 4 and clamping makes the cursor's distance act like stick
                // deflection: 2 units away gives 0.5, and 4 or more gives 1.
                dir_fromStick = Vector2.ClampMagnitude(readDirVector / 4, 1);
            }
        }

        void LateUpdate()
        {
            // Runs after Update, so the points and the aimer use the dir_Actual that aimThrow
            // computed this frame.
            if (!magnetIsMighty)
            {
                pointsScript.placePoints();
                if (currentlyAiming)
                {
                    // Stored after Update, so the next frame's aim calculations compare the new
                    // stick reading against this one.
                    dir_lastFrame = dir_fromStick;
                }

                if (currentlyAiming)
                {
                    //make the aimer rotate toward the direction the magnet will be thrown
                    aimer.transform.rotation = Quaternion.LookRotation(Vector3.forward, dir_Actual);
                }
                else
                {
                    //otherwise, make the aimer rotate toward the direction of the stick
                    aimer.transform.rotation = Quaternion.LookRotation(Vector3.forward, dir_fromStick);
                }
            }
        }

        void Update()
        {
            if (carryScript.holdingAMightyMagnet && carryScript.carryingAnObject)
            {
                magnetIsMighty = true;
            }
            else
            {
                magnetIsMighty = false;
            }

            // Multiplying by localScale.x mirrors the default when the character faces the other
            // way: (0.5, 0.8) with a scale x of -1 becomes (-0.5, 0.8).
            dir_DefaultToUse = new Vector2(dir_Default.x * transform.localScale.x, dir_Default.y);
            aimThrow();

            if (justThrown)
            {
                // With the default 0.15 s buffer, this reset happens about 9 frames after a throw
                // at 60 fps.
                justThrownBufferCounter += Time.deltaTime;
                if (justThrownBufferCounter > justThrownBuffer)
                {
                    stickTouched = false;
                    justThrown = false;
                    justThrownBufferCounter = 0;
                    throwForce = quickThrowForce;
                    dir_Actual = Vector2.zero;
                    dir_lastFrame = Vector2.zero;
                    dir_currentFrame = Vector2.zero;
                }
            }

            // Options are read after aimThrow, so a changed setting takes effect on the next
            // frame.
            getOptions();

            // Aiming is not allowed with a connected magnet, so it is cancelled on every frame
            // where both are true.
            if (carryScript.holdingAConnectedMagnet && currentlyAiming)
            {
                interaction_cancelThrow();
            }

        }
        //quick throwing here
        public void aimThrow()
        {
            if (usingGamepad)
            {
                // Forcing full distance before the stick moves keeps the aimer at full length when
                // aiming starts.
                if (currentlyAiming && stickTouched == false) //on controller, keep it centre when you press L1
                {
                    stickDistance = 1;
                }
                else
                {
                    stickDistance = Vector2.Distance(Vector2.zero, dir_fromStick);
                }
            }
            else //always use centre distance for non-controller
            {
                stickDistance = Vector2.Distance(Vector2.zero, dir_fromStick);
            }


            // The aimer is shown only while carrying, outside the cancel zone and without a mighty
            // magnet. In that case it is always shown while aiming, and otherwise only when the
            // quick-arrow option is on.
            if (carryScript.carryingAnObject)
            {
                if (stickDistance <= cancelZone) //hide the aimer when stick is too close to the centre threshold
                {
                    aimerSpriteR.enabled = false;
                }
                else
                {
                    if (magnetIsMighty)
                    {
                        aimerSpriteR.enabled = false;
                    }
                    else if (currentlyAiming == true)
                    {
                        aimerSpriteR.enabled = true;
                    }
                    else //quick throw setting on
                    {
                        if (ax_showQuickArrow == true)
                        {
                            aimerSpriteR.enabled = true;
                        }
                        else
                        {
                            aimerSpriteR.enabled = false;
                        }
                    }
                }

            }
            else
            {
                aimerSpriteR.enabled = false;
            }

            // In stay mode the aimer offset is moved by ax_calculateAimStay instead, and only
            // while the aim is not frozen.
            if (!ax_ControlTypeStay)
            {
                aimerSprite.transform.localPosition = new Vector3(0, stickDistance, 0);
            }


            if (currentlyAiming)
            {
                // Mouse input never sets stickTouched, so with a mouse the default direction
                // applies only while the reading is exactly zero.
                if (stickTouched == false && dir_fromStick == Vector2.zero)
                {
                    dir_Actual = dir_DefaultToUse;
                }
                else
                {
                    dir_currentFrame = dir_fromStick;

                    if (ax_ControlTypeStay && usingGamepad)
                    {
                        ax_calculateAimStay();
                    }
                    else
                    {
                        calculateAim();
                    }
                }
            }
            else
            {

                // dir_Actual is left untouched while the post-throw buffer runs.
                if (justThrown == false)
                {

                    if (ax_ControlTypeToggle == false)
                    {
                        if (usingGamepad) //Hold mode. Allow controler to pick own direction
                        {
                            // On a gamepad, the quick-throw direction keeps the vertical part at
                            // least 0.4 in size. Stick (0.7, 0.1) gives (0.7, 0.4), (0.3, -0.2)
                            // gives (0.3, 0.4), and (0.2, -0.9) is kept as it is. A centred stick
                            // yields (0, 0.4), the same value throwObject uses to skip the throw
                            // effects.
                            if (dir_fromStick.y > -0.4f)
                            {
                                dir_Actual = new Vector2(dir_fromStick.x, Mathf.Clamp(dir_fromStick.y, 0.4f, 1f));
                            }
                            else
                            {
                                dir_Actual = new Vector2(dir_fromStick.x, Mathf.Clamp(dir_fromStick.y, -1f, -0.4f));
                            }
                        }
                        else //Hold mode for mouse works on space, not click; means quick throw can always work
                        {
                            // Mouse quick throws always go straight up at 0.4.
                            dir_Actual = Vector2.up * 0.4f;
                        }
                    }
                    else //Toggle mode; so use quick throw
                    {
                        dir_Actual = Vector2.up * 0.4f;
                    }

                }
            }
        }

        /// <summary>
        /// Stay mode keeps the last aim when the stick springs back. A drop in magnitude larger
        /// than ax_misreadFilter freezes dir_Actual and starts a 0.2 s cooldown; for example, last
        /// 0.9 and current 0.5 freezes it. After the cooldown, any change in the reading unfreezes
        /// the aim, and dir_Actual follows the previous frame's rounded reading again.
        /// </summary>
        void ax_calculateAimStay()
        {
            float currentDistance = Vector2.Distance(Vector2.zero, dir_currentFrame);
            float lastDistance = Vector2.Distance(Vector2.zero, dir_lastFrame);

            //Detect for return to centre
            if (lastDistance - currentDistance > ax_misreadFilter)
            {
                ax_returnedToCentre = true;
                ax_tinyCooldown = Time.time + 0.2f;
            }

            //Detect for getting away from centre
            if (ax_returnedToCentre == true && Vector2.Distance(dir_currentFrame, dir_lastFrame) > 0 && ax_tinyCooldown <= Time.time)
            {
                ax_returnedToCentre = false;
            }

            if (ax_returnedToCentre == false)
            {
                dir_Actual = new Vector2(Mathf.Round(dir_lastFrame.x * sensitivity) / sensitivity, Mathf.Round(dir_lastFrame.y * sensitivity) / sensitivity);
                aimerSprite.transform.localPosition = new Vector3(0, stickDistance, 0);
            }

            // The weak and cancel checks use the kept aim rather than the live stick, so a frozen
            // aim does not fall into the cancel zone when the stick centres.
            float dir_Actual_Distance = Vector2.Distance(Vector2.zero, dir_Actual);
            tooWeak = dir_Actual_Distance < weakZone;
            cancelTheThrow = dir_Actual_Distance < cancelZone;
        }

        void calculateAim()
        {
            //Basically statement avoids really HIGH aims, but allows max aim values
            if (usingGamepad)
            {
                // With the fine-step setting and the stick below 0.95, the aim eases toward the
                // stick by Time.deltaTime*5 of the gap each frame (about 0.08 at 60 fps) instead
                // of jumping.
                if (stickDistance < 0.95f && sensitivity > 999)
                {
                    dir_Actual = Vector2.Lerp(dir_Actual, dir_currentFrame, Time.deltaTime * 5);

                }
                else if (Vector2.Distance(dir_lastFrame, dir_currentFrame) > wibbleFilter)
                {
                    // Otherwise the aim changes only when the stick has moved more than
                    // wibbleFilter since the last frame, and then it snaps to the rounded reading.
                    // Smaller moves leave dir_Actual as it was.
                    dir_Actual = new Vector2(Mathf.Round(dir_currentFrame.x * sensitivity) / sensitivity, Mathf.Round(dir_currentFrame.y * sensitivity) / sensitivity);
                }
            }
            else
            {
                // Mouse aim is applied every frame, with rounding only.
                dir_Actual = new Vector2(Mathf.Round(dir_currentFrame.x * sensitivity) / sensitivity, Mathf.Round(dir_currentFrame.y * sensitivity) / sensitivity);
            }

            // Unlike in stay mode, these flags follow the live stick distance.
            tooWeak = stickDistance < weakZone;
            cancelTheThrow = stickDistance < cancelZone;
        }

        public void OnThrow(InputAction.CallbackContext context)
        {
            // Only callbacks from a hold interaction are handled: started on press, performed when
            // held long enough, and canceled on release.
            if (context.interaction is HoldInteraction)  //To ellimate mashing and holding together causing errors
            {
                if (context.started)
                {
                    // A press with empty hands asks Carry to pick something up; a press while
                    // carrying arms the release.
                    if (carryScript.carryingAnObject == false)
                    {
                        carryScript.desiredPickup = true;
                    }
                    else
                    {
                        // Standing still is requested only when there is no horizontal movement,
                        // in hold mode, and without a mighty magnet.
                        if (moveScript.velocity.x == 0 && ax_ControlTypeToggle == false && !magnetIsMighty)
                        {
                            standStill = true;
                        }
                        pickupConfirmed = true;
                    }
                }

                // Holding long enough in hold mode starts aiming, or draws in a mighty magnet.
                if (context.performed && carryScript.carryingAnObject && ax_ControlTypeToggle == false && carryScript.holdingAThrowableMagnet)
                {
                    if (magnetIsMighty)
                    {
                        pickupConfirmed = true;
                        useScript.drawIn();
                        currentlyAiming = true;
                    }
                    else
                    {
                        pickupConfirmed = true;
                        interaction_aimThrow();
                    }
                }

                if (context.canceled)
                {
                    standStill = false;

                    // A short press that never reached performed also ends here, with no aim
                    // started, which makes interaction_dropOrThrow do a quick throw.
                    if (pickupConfirmed)
                    {
                        if (magnetIsMighty)
                        {
                            if (useScript.drawingIn)
                            {
                                currentlyAiming = false;
                                useScript.cancelDrawIn();
                            }
                            else
                            {
                                interaction_dropOrThrow();
                            }
                        }
                        else
                        {
                            interaction_dropOrThrow();
                        }
                        return;
                    }

                    // The press that picked the object up ends here without throwing, and the next
                    // press can throw it.
                    if (carryScript.carryingAnObject)
                    {
                        pickupConfirmed = true;
                        return;
                    }

                }

            }
        }

        public void OnToggleAim(InputAction.CallbackContext context)
        {
            // In toggle mode each performed press flips the aim state; in any other case the press
            // just cancels the aim.
            if (ax_ControlTypeToggle && carryScript.carryingAnObject && carryScript.holdingAThrowableMagnet)
            {
                if (context.performed)
                {
                    if (magnetIsMighty)
                    {
                        if (!currentlyAiming)
                        {
                            currentlyAiming = true;
                            useScript.drawIn();
                        }
                        else
                        {
                            currentlyAiming = false;
                            useScript.cancelDrawIn();
                        }
                    }
                    else
                    {
                        if (currentlyAiming == false) //If we haven't pressed anything
                        {
                            interaction_aimThrow();
                        }
                        else //If we have pressed something, we want to throw
                        {
                            // The second press ends aiming through interaction_cancelThrow, which
                            // leaves cancelTheThrow false when toggle mode is on.
                            interaction_cancelThrow();
                        }

                        return;
                    }
                }
            }
            else
            {
                if (context.performed)
                {
                    interaction_cancelThrow();
                }
            }
        }


        /// <summary>
        /// Switches to the aim force and clears stickTouched so the default direction is used until
        /// the stick moves. It also resets the weak and cancel flags before the next aim
        /// calculation.
        /// </summary>
        void interaction_aimThrow()
        {

            if (carryScript.holdingAConnectedMagnet == false) //cant aim while holding a connected magnet
            {
                standStill = true;
                throwForce = aimThrowForce;
                currentlyAiming = true;

                stickTouched = false;
                cancelTheThrow = false;
                tooWeak = false;
                juiceScript.aimEffects();
            }
            else //cancel throw if trying to throw while connected 
            {
                interaction_cancelThrow();
            }
        }

        /// <summary>
        /// Decides what a release does. While aiming, a release inside the cancel zone still throws
        /// in toggle mode and cancels in hold mode, a mighty magnet cancels, and anything else
        /// throws. When not aiming, a mighty magnet throws, a pending cancel is only cleared so the
        /// object stays held, and anything else is a quick throw.
        /// </summary>
        public void interaction_dropOrThrow()
        {
            if (currentlyAiming)
            {
                if (cancelTheThrow) //Dropping onlys happen if throw is aimed at the player himselves
                {
                    if (ax_ControlTypeToggle) //but if we are aiming with toggle mode, we can cancel the throw by tapping input button again, so
                    {
                        desireThrow = true;
                        justThrown = true;
                    }
                    else
                    {
                        interaction_cancelThrow();
                    }
                }
                else
                {
                    if (magnetIsMighty)
                    {
                        interaction_cancelThrow();
                    }
                    else
                    {
                        desireThrow = true;
                        justThrown = true;
                    }
                }
                // Cleared in every aiming case, so a hold-mode cancel made here does not also
                // swallow the next quick throw.
                cancelTheThrow = false;
            }
            else //Quick throw
            {
                if (magnetIsMighty)
                {
                    desireThrow = true;
                    justThrown = true;
                    return;
                }

                // This flag is left set by a hold-mode interaction_cancelThrow, so the release
                // after a cancelled aim keeps the object instead of throwing it.
                if (cancelTheThrow) //Cancel quick throw is releasing mouse button (on mouse) or keyboard (on controller)
                {
                    cancelTheThrow = false; //return and allow carryScript to detect whether holding
                }
                else
                {
                    desireThrow = true;
                    justThrown = true;
                }
            }
        }

        /// <summary>
        /// Returns to the quick-throw force and stops aiming and standing still. In hold mode it
        /// sets cancelTheThrow so the following release does not throw; toggle mode leaves the flag
        /// clear.
        /// </summary>
        void interaction_cancelThrow()
        {
            throwForce = quickThrowForce;
            currentlyAiming = false;
            standStill = false;

            if (ax_ControlTypeToggle == false)
            {
                cancelTheThrow = true;
            }
            else
            {
                cancelTheThrow = false;
            }

        }

        void FixedUpdate()
        {
            //Throwing is called in fixed update, because object tends to take off just before throwing it if not called in FixedUpdate.
            if (desireThrow)
            {
                // Every queued throw is launched with force.
                throwObject(true);
                desireThrow = false;
            }
        }

        /// <summary>
        /// Launches or releases the held object and clears Carry's carrying state. It reads
        /// carryScript.theObject, so something must be held when it is called.
        /// </summary>
        public void throwObject(bool withForce)
        {
            Debug.Log("Throwing. From angle: " + dir_Actual);

            if (currentlyAiming)
            {
                // Aimed toggle-mode throws on a gamepad freeze the player for
                // timeBeforeCanRunAgain seconds; other aimed throws free the player at once.
                if (ax_ControlTypeToggle && usingGamepad)
                {
                    standStill = true;
                    coroutine = StartCoroutine(waitBeforeRunningAgain());
                }
                else
                {
                    standStill = false;
                }
            }

            currentlyAiming = false;
            pickupConfirmed = false;
            // The hinge joint holding the object is released before any velocity is set.
            myJoint.connectedBody = null;
            myJoint.enabled = false;

            if (carryScript.holdingAThrowableMagnet)
            {
                MagnetAttraction magnetData = carryScript.theObject.GetComponent<MagnetAttraction>();
                //If magnet is not connected, throw as usual
                if (magnetData.currentlyConnected == false)
                {
                    // Force is applied only to a magnet that is not connected, not mighty and not
                    // attracted; any other object is just let go.
                    if (!carryScript.holdingAMightyMagnet) //mighty magnets already take care of throwing stuff
                    {
                        //If we are holding an attracted magnet, do nothing.
                        if (withForce && !carryScript.holdingAnAttractedMagnet)
                        {
                            // If the start point overlaps a collisionCheck layer, the object is
                            // launched from where it already is instead of being moved there
                            // first.
                            RaycastHit2D collisionRay = Physics2D.CircleCast(trajectoryStartingPoint.position, 0.3f, Vector2.zero, 0f, collisionCheck);

                            if (!collisionRay)//enitirely dictated by rotation, but for now thrown objects will rotate with player.
                            {
                                carryScript.theObject.transform.position = trajectoryStartingPoint.position;
                            }

                            // For example, an aimed throw at (0.6, 0.8) with force 20 gives a
                            // velocity of (12, 16), and a default quick throw at (0, 0.4) with
                            // force 10 gives (0, 4).
                            carryScript.theObject.GetComponent<Rigidbody2D>().velocity = dir_Actual * throwForce;

                            if (dir_Actual != new Vector2(0, 0.4f))
                            {
                                juiceScript.throwEffects();
                            }
                        }
                    }
                }
            }
            // Restarts the buffer after which Update resets the direction and force.
            justThrown = true;


            // This check must come before the flags below are cleared; otherwise every object
            // would take the other branch.
            if (carryScript.holdingAThrowableMagnet)
            {
                carryScript.theObject.GetComponent<MagnetAttraction>().PutDown();
            }
            else
            {
                carryScript.theObject.GetComponent<otherPickupScript>().dropped();
            }
            carryScript.theObject = null;
            carryScript.magnetData = null;

            carryScript.carryingAnObject = false;
            carryScript.holdingAThrowableMagnet = false;
            carryScript.holdingAConnectedMagnet = false;

            armScript.dropObject();
        }

        IEnumerator waitBeforeRunningAgain()
        {
            Debug.Log("Coroutining");
            yield return new WaitForSeconds(timeBeforeCanRunAgain);

            standStill = false;
            Debug.Log("Coroutined");
        }

        void getOptions()
        {
            if (optionsManagementScript != null)
            {
                ax_ControlTypeToggle = optionsManagementScript.ax_ControlTypeToggle;
                ax_ControlTypeStay = optionsManagementScript.ax_ControlTypeStay;
                ax_showQuickArrow = optionsManagementScript.ax_showQuickArrow;

                // Snap mode gives coarse 0.2 steps. The value 1000 used otherwise is also what
                // lets calculateAim ease the aim.
                if (optionsManagementScript.ax_ControlTypeSnap)
                {
                    sensitivity = highSensitivty;
                }
                else
                {
                    sensitivity = lowSensitivty;
                }

            }
        }


        /// <summary>
        /// Runs when the active control scheme changes. Any scheme other than the one named Gamepad
        /// counts as non-gamepad, and the Manager's button and tutorial UI receive true in that
        /// case.
        /// </summary>
        public void OnControlsChange(UnityEngine.InputSystem.PlayerInput pi)
        {
            usingGamepad = pi.currentControlScheme.Equals("Gamepad");
            GameObject manager = GameObject.FindGameObjectWithTag("Manager");
            if (manager != null)
            {
                manager.GetComponentInChildren<UIButtonManager>().swapControlType(!usingGamepad);
                manager.GetComponentInChildren<tutorialPopup>().swapControlType(!usingGamepad);
            }
        }
    }
}
