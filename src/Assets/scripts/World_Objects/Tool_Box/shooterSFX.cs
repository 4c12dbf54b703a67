/*
 * Plays the exit sound and bolt particles once, the first time any collider leaves this trigger;
 * every later exit does nothing.
 */
using UnityEngine;

public class shooterSFX : MonoBehaviour
{
    [SerializeField] AudioSource exitSFX;
    [SerializeField] ParticleSystem boltsPS;

    bool triggered;

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!triggered)
        {
            triggered = true;

            exitSFX.Play();

            boltsPS.Play();
        }
    }
}
