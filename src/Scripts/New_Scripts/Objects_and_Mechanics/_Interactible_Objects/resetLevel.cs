/*
 * Reloads the active scene with the reset transition, but only when the level manager reports a
 * Puzzle level. While resetting is set, the reset button grows each frame; otherwise its scale is
 * held at one. startReset and stopReset set and clear that flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class resetLevel : MonoBehaviour
{
    private uiManagement uiManagementScript;
    private transitionManager transitionManagmentScript;
    private levelManager levelManagementScript;

    [SerializeField] private RectTransform resetButton;
    private bool resetting;

    // Start is called before the first frame update
    void Start()
    {
        GameObject managerInstance = GameObject.FindGameObjectWithTag("Manager");
        uiManagementScript = managerInstance.GetComponentInChildren<uiManagement>();
        transitionManagmentScript = managerInstance.GetComponentInChildren<transitionManager>();
        levelManagementScript = managerInstance.GetComponentInChildren<levelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (resetting)
        {
            // Scale grows by deltaTime on x and y, e.g. 1.5 after half a second of holding.
            resetButton.localScale = new Vector3 (resetButton.localScale.x + Time.deltaTime, resetButton.localScale.y + Time.deltaTime, 1);

        }
        else
        {
            resetButton.localScale = Vector3.one;
        }

        
    }
    public void Reset()
    {
        // With no level manager, or a level that is not Puzzle, nothing happens.
        if (levelManagementScript != null && levelManagementScript.currentLevelType == levelManager.Type.Puzzle)
        {
            Scene currentScene = SceneManager.GetActiveScene();

            transitionManagmentScript.loadNewLevel(currentScene.name, transitionManager.TransitionType.Reset);
            uiManagementScript.closePauseMenu(false, false);
            resetting = false;
        }
    }

    public void startReset()
    {
        resetting = true;
    }

    public void stopReset()
    {
        resetting = false;
    }
}
