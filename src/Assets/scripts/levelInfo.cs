/*
 * Holds per-scene settings set in the inspector, can send a scene started without the Manager
 * object to the title screen, and lets _skipToNext ask the manager's transitionManager for the
 * next level.
 */
using UnityEngine;

public class levelInfo : MonoBehaviour
{
    [SerializeField]
    public levelManager.Type levelType;
    [SerializeField]
    public AudioClip levelBackgroundMusic;
    [SerializeField]
    public string levelName;
    [SerializeField]
    private bool testWithIntro;

    private void Awake()
    {
        // Redirects only when testWithIntro is set and no Manager-tagged object exists yet.
        if (testWithIntro && GameObject.FindGameObjectWithTag("Manager") == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title Screen");
        }
    }

    private void Update()
    {
        
    }

    public void updateSettings()
    {
        
    }

    public void _skipToNext()
    {
        GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<transitionManager>().loadNewLevel("Next Level", transitionManager.TransitionType.Magnet);
    }
}
