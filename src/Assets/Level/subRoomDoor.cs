/*
 * Sends the player on to another level when _loadNextLevel is called, and works both with and
 * without the persistent manager object. Start looks for an object tagged "Manager". If it finds
 * one, the door loads the level through that object's transitionManager with the door-style
 * transition. If it does not, the scene counts as a test scene, and the door resets the player
 * through the Pause component instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class subRoomDoor : MonoBehaviour
{
    [Header("Meta")]
    [SerializeField] private string nextLevelName;
    /// <summary>
    /// Set in Start only when no object tagged "Manager" exists, so a scene run on its own reports
    /// true here.
    /// </summary>
    private bool testScene;

    transitionManager transitionScript;
     GameObject theCharacter;

    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Manager") != null)
        {
            GameObject manager = GameObject.FindGameObjectWithTag("Manager");
            transitionScript = manager.GetComponentInChildren<transitionManager>();
        }
        else
        {
            testScene = true;
        } 
    theCharacter = GameObject.FindGameObjectWithTag("Player");
}

    // Update is called once per frame
    void Update()
    {
        
    }

    public void _loadNextLevel()
    {
        // In a test scene transitionScript stays unassigned, so this branch must avoid calling
        // into it.
        if (testScene)
        {
            theCharacter.GetComponentInChildren<Character.Pause>().quickReset();
        }
        else
        {
        transitionScript.loadNewLevel(nextLevelName, transitionManager.TransitionType.Doors);
        }

    }
}
