using UnityEngine;
using DG.Tweening;

public class musicManager : MonoBehaviour
{
    [SerializeField]
    AudioSource myAudioPlayer;

    [SerializeField]
    float fadeOutDuration;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void fadeOutSong()
    {
        // Volume tweens to 0 but the clip keeps playing. loadNewSong sets the volume back to 1.
        myAudioPlayer.DOFade(0, fadeOutDuration);
    }

    public void loadNewSong(AudioClip nextSong)
    {
        myAudioPlayer.clip = nextSong;
        myAudioPlayer.volume = 1f;
        myAudioPlayer.Play();
    }
}
