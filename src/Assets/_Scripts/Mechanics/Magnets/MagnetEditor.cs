/*
 * Flips a magnet between red and blue from the component's context menu or from other code.
 */
using UnityEngine;

public class MagnetEditor : MonoBehaviour
{
    MagnetState stateScript;
    MagnetJuice juiceScript;

    [ContextMenu("Flip Magnet")]
    private void flip()
    {
        flipMagnet();
    }

    public void flipMagnet()
    {
        // References are fetched on every call so the flip works without Start having run; the
        // false argument skips the flash, burst and sound.
        stateScript = GetComponent<MagnetState>();
        juiceScript = GetComponentInChildren<MagnetJuice>();

        if (stateScript.currentState == MagnetState.States.Red)
        {
            stateScript.makeBlue();
            juiceScript.changeState(false, false);
        }

        else
        {
            stateScript.makeRed();
            juiceScript.changeState(true, false);
        }
    }
}
