using UnityEngine;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Tells levelInfo script game manager what kind of level it is
/// Also to check through SceneAdder which level we're currently in
/// Record which level number we're currently in
/// </summary>
public class levelManager : MonoBehaviour
{
    [SerializeField]
    private Text pauseScreenLabel;

    [SerializeField]
    public levelInfo currentLevelInfo;
    [SerializeField]
    public Type currentLevelType = Type.Title;
    [SerializeField]
    public int currentLevelNumber;
    [SerializeField]
    private string sceneToLoad;

    private int oldLevelNumber;

    /// <summary>
    /// Debugging - hit load in the inspector
    /// and you move to the scene set 
    /// in sceneToLoad
    /// </summary>
    [ContextMenu("Load Scene")]
    void load()
    {
        LoadScene();
    }

    private void Start()
    {
        
    }
    private void Update()
    {
        pauseScreenLabel.text = currentLevelInfo.levelName; //display label

        //save the active scene
        if(oldLevelNumber != currentLevelNumber)
        {
            oldLevelNumber = currentLevelNumber;
            WriteString();
        }
    }
    /// <summary>
    /// Types of level in game
    /// Puzzle (normal level),
    /// Hub (inbetween type level),
    /// Title (title cards),
    /// Cutscene (cut scenes)
    /// </summary>
    public enum Type
    {
        Puzzle,
        Hub,
        Title,
        Cutscene,
    }
    public void LoadScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneToLoad);
    }

    /// <summary>
    /// writes a string to file
    /// for each new scene load
    /// only used for debugging
    /// </summary>
    void WriteString()
    {
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/level.txt", false);
        writer.Write(currentLevelNumber.ToString() + ":" + currentLevelInfo.levelName);
        writer.Close();
    }

}
