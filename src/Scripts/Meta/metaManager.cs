/*
 * Lives across scene loads via DontDestroyOnLoad and starts play by loading the first scene in
 * levelList through its child transitionManager with the Magnet transition.
 */
using UnityEngine;
using DG.Tweening;

public class metaManager : MonoBehaviour
{
    public string levelID;

    private transitionManager transitionManagerScript;

    [SerializeField] private levelList listOfLevels;

    // Start is called before the first frame update
    void Start()
    {
        transitionManagerScript = GetComponentInChildren<transitionManager>();
        DontDestroyOnLoad(this);
    }

    public void loadLevel()
    {
        transitionManagerScript.loadNewLevel(listOfLevels.sceneList[0], transitionManager.TransitionType.Magnet);
    }
}
