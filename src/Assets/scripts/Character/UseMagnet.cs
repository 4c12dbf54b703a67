/*
 * Tracks the magnets the player has collected and forwards player actions to them. storeMagnet
 * keeps the latest Switcher and the latest Mighty magnet separately, wakes each one, and registers
 * a Switcher with the magnet button under the Manager. Magnets of any other type are ignored.
 * OnAction triggers the stored Switcher's action. Throw calls drawIn and cancelDrawIn for the
 * Mighty magnet and reads drawingIn to decide whether a release cancels the pull.
 */
using UnityEngine;

namespace Character
{
    public class UseMagnet : MonoBehaviour
    {
        public GameObject currentMagnet;
        public GameObject currentMightyMagnet;
        MagnetState currentMagnetsActionScript;
        MagnetState currentMightyMagnetsActionScript;
        [SerializeField] Carry carryScript;
        [SerializeField] GameObject recaller;
        [SerializeField] Move moveScript;

        public bool drawingIn;

        void Start()
        {
            moveScript = GetComponent<Move>();
        }

        public void storeMagnet(GameObject theMagnet)
        {

            // A newly stored magnet replaces the earlier one of the same type.
            if (theMagnet.GetComponent<MagnetState>().magnetType == MagnetState.Type.Switcher)

            {
                currentMagnet = theMagnet;
                currentMagnetsActionScript = theMagnet.GetComponent<MagnetState>();
                currentMagnetsActionScript.isAwake = true;

                GameObject manager = GameObject.FindGameObjectWithTag("Manager");
                if (manager != null)
                {
                    manager.GetComponentInChildren<uiMagnetButton>().addMagnet(currentMagnet);
                }
            }

            if (theMagnet.GetComponent<MagnetState>().magnetType == MagnetState.Type.Mighty)
            {
                currentMightyMagnet = theMagnet;
                currentMightyMagnetsActionScript = theMagnet.GetComponent<MagnetState>();
                currentMightyMagnetsActionScript.isAwake = true;
            }
        }


        public void OnRecall(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
        }

        public void OnAction(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            // Does nothing until a Switcher has been stored.
            if (context.performed && currentMagnet != null)
            {
                currentMagnetsActionScript.doAction();
            }
        }

        void Update()
        {
        }

        public void drawIn()
        {
            // Repeated calls while already drawing in are ignored. A Mighty magnet must have been
            // stored first.
            if (drawingIn == false)
            {
                currentMightyMagnetsActionScript.drawIn();
                drawingIn = true;
            }
        }

        /// <summary>
        /// There is no guard here, so the magnet's cancel runs even when no draw-in is active.
        /// </summary>
        public void cancelDrawIn()
        {
            currentMightyMagnetsActionScript.cancelDrawIn();
            drawingIn = false;
        }
    }
}
