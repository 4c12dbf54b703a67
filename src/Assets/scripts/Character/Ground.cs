/*
 * Casts short rays straight down from two points, the transform plus and minus colliderOffset,
 * each frame to see whether the character is on ground, on a moving platform or on a slope. The
 * results are exposed through getters. A moving platform counts only while Move.directionX is
 * zero. When it is the only thing underfoot, its ray is lengthened so the contact holds while the
 * platform moves. While checkingForGround is false the checks stop, and the last results stay as
 * they were.
 */
using UnityEngine;

namespace Character
{
    public class Ground : MonoBehaviour
    {
        public bool checkingForGround = true;
        [SerializeField] private bool onGround;
        [SerializeField] private bool onMoving;
        [SerializeField] private bool onSlope;
        [SerializeField] private bool onGroundSansMoving;
        private Move myMove;
        [SerializeField][Tooltip("Distance between the ground-checking colliders")] private Vector3 colliderOffset;
        
        [Header("Layer Masks")]
        [SerializeField][Tooltip("Which layers are read as the ground")] private LayerMask groundLayer;
        /// <summary>
        /// Must match groundLayer minus the moving layers, or the lengthened-ray test below never
        /// sees the platform standing alone.
        /// </summary>
        [SerializeField][Tooltip("This needs to be same as above, but without moving")] private LayerMask groundLayerWithoutMoving;
        [SerializeField][Tooltip("Which layers are read as moving platforms")] private LayerMask movingLayer;
        [SerializeField][Tooltip("Which layers are read as slopes")] private LayerMask slopeLayer;
        
        [Header("Collider Settings")]
        [SerializeField][Tooltip("Length of the ground-checking collider")] private float groundLength = 0.95f;
        [SerializeField][Tooltip("Length of the moving-checking collider when active")] private float movingLengthMax = 3;
        /// <summary>
        /// Length of the moving-platform rays, switched each frame between groundLength and
        /// movingLengthMax.
        /// </summary>
        private float movingLength = 0.95f;
        
        void Start()
        {
            myMove = GetComponent<Move>();
            // Starts at the inspector's groundLength rather than the field's default.
            movingLength = groundLength;
        }

        // Update is called once per frame
        void Update()
        {
            //if on ground, on slope or not
            if (checkingForGround)
            {
                // Each RaycastHit2D converts to true when it hits a collider, so either of the two
                // rays hitting is enough.
                onGround = Physics2D.Raycast(transform.position + colliderOffset, Vector2.down, groundLength, groundLayer) || Physics2D.Raycast(transform.position - colliderOffset, Vector2.down, groundLength, groundLayer);
                onGroundSansMoving = Physics2D.Raycast(transform.position + colliderOffset, Vector2.down, groundLength, groundLayerWithoutMoving) || Physics2D.Raycast(transform.position - colliderOffset, Vector2.down, groundLength, groundLayerWithoutMoving);
                // Any horizontal input from Move clears onMoving, even while a platform is
                // underfoot.
                onMoving = (Physics2D.Raycast(transform.position + colliderOffset, Vector2.down, movingLength, movingLayer) || Physics2D.Raycast(transform.position - colliderOffset, Vector2.down, movingLength, movingLayer)) && myMove.directionX == 0f;
                onSlope = Physics2D.Raycast(transform.position + colliderOffset, Vector2.down, groundLength, slopeLayer) || Physics2D.Raycast(transform.position - colliderOffset, Vector2.down, groundLength, slopeLayer);

                //make moving platform tougher when nothing else is touching
                if (onMoving && !onGroundSansMoving) {
                    // For example, with groundLength 0.95 and movingLengthMax 3, standing still on
                    // only a platform makes the next frame's rays 3 long. Solid ground or
                    // horizontal input puts them back to 0.95.
                    movingLength = movingLengthMax;
                } else {
                    movingLength = groundLength;
                }
            }
        }

        private void OnDrawGizmos()
        {
            if (onGround) Gizmos.color = Color.green;
            else Gizmos.color = Color.red;

            Gizmos.DrawLine(transform.position + colliderOffset, transform.position + colliderOffset + (Vector3.down * groundLength));
            Gizmos.DrawLine(transform.position - colliderOffset, transform.position - colliderOffset + (Vector3.down * groundLength));
            // These overlap the ground rays unless movingLength has been raised, so the longer
            // line shows the platform reach.
            Gizmos.DrawLine(transform.position + colliderOffset, transform.position + colliderOffset + (Vector3.down * movingLength));
            Gizmos.DrawLine(transform.position - colliderOffset, transform.position - colliderOffset + (Vector3.down * movingLength));
        }

        /// <summary>
        /// Read by other scripts; the value is as of the last Update that ran the checks.
        /// </summary>
        public bool GetOnGround()
        {
            return onGround;
        }

        public bool GetOnSlope()
        {
            return onSlope;
        }

        public bool GetOnMoving()
        {
            return onMoving;
        }
    }
}
