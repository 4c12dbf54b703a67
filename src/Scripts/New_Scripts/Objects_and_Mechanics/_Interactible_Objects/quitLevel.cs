/*
 * Looks up the UI and transition managers under the object tagged Manager at start. QuitLevel
 * loads "Next Level" with the magnet transition and closes the pause menu. QuitToTitle quits the
 * application, but only while playing.
 */
using UnityEngine;

public class quitLevel : MonoBehaviour
{
    public string titleScreen = "Title Screen";

    private uiManagement uiManagementScript;
    private transitionManager transitionManagmentScript;
    // Start is called before the first frame update
    void Start()
    {
        uiManagementScript = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<uiManagement>();
        transitionManagmentScript = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<transitionManager>();
    }

    public void QuitLevel()
    {
        transitionManagmentScript.loadNewLevel("Next Level", transitionManager.TransitionType.Magnet);
        uiManagementScript.closePauseMenu(false, false);
    }

    public void QuitToTitle()
    {
        if (Application.isPlaying) 
        {
            Application.Quit();
        }
    }
}
