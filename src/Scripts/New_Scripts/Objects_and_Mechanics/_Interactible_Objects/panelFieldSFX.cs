/*
 * Plays a hum while colliders on layers 12, 13 or 15 stay inside the trigger and canPlayAudio is
 * true. Otherwise it fades the hum to zero over 0.2 seconds and stops it. The starting volume is
 * captured in Start, so each restart undoes a fade.
 */
using UnityEngine;
using DG.Tweening;

public class panelFieldSFX : MonoBehaviour
{
    [SerializeField] private AudioSource humSFX;

    private float humSFXOriginalVolume;

    private bool canPlayAudio;

    private Tween humSFXFadeOut;

    // Start is called before the first frame update
    void Start()
    {
        humSFXOriginalVolume = humSFX.volume;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void canPlay(bool canPlay)
    {
        canPlayAudio = canPlay;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12 || collision.gameObject.layer == 13 || collision.gameObject.layer == 15)
        {
           if (canPlayAudio)
           {
               if (!humSFX.isPlaying)
                {
                    
                    // The pending fade is killed first so it cannot finish later and stop the hum
                    // that is about to restart.
                    humSFXFadeOut.Kill();
                    humSFX.volume = humSFXOriginalVolume;
                    humSFX.Play();
                }
           }
           else if (!humSFXFadeOut.IsActive()) //one fade at a time
           {
               humSFXFadeOut = humSFX.DOFade(0, .2f).OnComplete(()=> {
                    humSFX.Stop();
               });
           }
        }
    }

    /// <summary>
    /// Any collider leaving starts a fade, whatever its layer.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        humSFXFadeOut = humSFX.DOFade(0, .2f).OnComplete(()=> {
            humSFX.Stop();
       });
    }
}
