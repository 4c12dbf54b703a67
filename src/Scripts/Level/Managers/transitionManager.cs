/*
 * Runs a level change in stages that other components call back into: loadNewLevel picks the
 * target scene and starts an exit animation on one of four transition components, which calls
 * oldLevelHasExited when done; that loads the scene and starts the matching enter animation, which
 * then calls beginLevelLoad and newLevelHasLoaded in that order (transitionReset shows this).
 * nextSceneName and currentTransitionType are stored at the start and read by the later stages,
 * and transitionActive blocks new requests until newLevelHasLoaded clears it. The Reset type skips
 * the music fade and the puzzle-button hide and respawns the character differently.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using MyBox;

public class transitionManager : MonoBehaviour
{
    private Canvas theCanvas;
    private levelManager levelManagerScript;
    private levelList listOfLevels;
    private hudKeyInventory hudManagerScript;
    private UIButtonManager buttonHudManagerScript;
    private musicManager musicManagerScript;
    private tutorialPopup tutorialScript;

    [Header("Transitions")]
    [SerializeField] private transitionKey keyTransition;
    [SerializeField] private transitionMagnet magnetTransition;
    [SerializeField] private transitionReset resetTransition;
    [SerializeField] private transitionDoor doorTransition;

    [Header("Debug")]
    public bool transitionActive;
    
    public enum TransitionType
    {
        Key,
        Magnet,
        Reset,
        Doors
    }
    [Header("Current Transition")]
    private string nextSceneName;
    public string DisplayName;
    public TransitionType currentTransitionType;
    private int currentLevelNumber;

    private void Awake()
    {
        theCanvas = GetComponent<Canvas>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Found once here and kept, so the Manager-tagged object's children must exist by this
        // component's Start.
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        levelManagerScript = manager.GetComponentInChildren<levelManager>();
        listOfLevels = levelManagerScript.GetComponent<levelList>();
        hudManagerScript = manager.GetComponentInChildren<hudKeyInventory>();
        buttonHudManagerScript = manager.GetComponentInChildren<UIButtonManager>();
        musicManagerScript = manager.GetComponentInChildren<musicManager>();
        tutorialScript = manager.GetComponentInChildren<tutorialPopup>();
    }

    public void setCanvas(bool on)
    {
        theCanvas.enabled = on;
    }

    public void loadNewLevel(string sceneName, TransitionType type)
    {

        if(transitionActive == false)
        {
            transitionActive = true;

            tutorialScript.hideButtons();

            // "Next Level" is a marker rather than a scene: it advances the shared level counter
            // and takes the scene at that index, e.g. counter 3 becomes 4 and sceneList[4] is
            // loaded.
            if(sceneName == "Next Level")
            {
                levelManagerScript.currentLevelNumber++;
                nextSceneName = listOfLevels.sceneList[levelManagerScript.currentLevelNumber];
            }
            else
            {
                nextSceneName = sceneName;
            }

            currentTransitionType = type;

            if(type != TransitionType.Reset)
            {
                musicManagerScript.fadeOutSong();
            }

            // Read before the scene changes, so this is the outgoing level's info; the later
            // stages look up the same tag again to get the incoming level's.
            levelInfo currentLevel = GameObject.FindGameObjectWithTag("Level Manager").GetComponent<levelInfo>();
            
            //for the hud
            if(currentLevel.levelType == levelManager.Type.Hub)
            {
                hudManagerScript.hideHUD();
            }
            else if(currentLevel.levelType == levelManager.Type.Puzzle && type != TransitionType.Reset)
            {
                buttonHudManagerScript.hideButtons();
            }

            if(type == TransitionType.Key)
            {
                keyTransition.exitTransitionKey();
            }
            else if(type == TransitionType.Magnet)
            {
                magnetTransition.exitTransitionMagnet();
            }
            else if(type == TransitionType.Reset)
            {
                resetTransition.exitTransitionReset();
            }
            else if(type == TransitionType.Doors)
            {
                doorTransition.exitTransitionDoors();
            }
            
        }
    }

    public void oldLevelHasExited()
    {
        buttonHudManagerScript.flushButtons();
        SceneManager.LoadScene(nextSceneName);
        setCanvas(true);

        // Uses the type stored by loadNewLevel; only the Magnet enter animation is also given the
        // target scene name.
        if(currentTransitionType == TransitionType.Key)
        {
            keyTransition.enterTransitionKey();
        }
        else if(currentTransitionType == TransitionType.Magnet)
        {
            magnetTransition.enterTransitionMagnet(nextSceneName);
        }
        else if(currentTransitionType == TransitionType.Reset)
        {
            resetTransition.enterTransitionReset();
        }
        else if(currentTransitionType == TransitionType.Doors)
        {
            doorTransition.enterTransitionDoors();
        }
    }

    public void beginLevelLoad()
    {
        levelInfo currentLevel = GameObject.FindGameObjectWithTag("Level Manager").GetComponent<levelInfo>();

        levelManagerScript.currentLevelInfo = currentLevel;
        DisplayName = currentLevel.levelName;

        // Without a spawn point neither the new song nor the character spawn happens.
        if(GameObject.FindGameObjectWithTag("Spawn Point") != null)
        {
            spawnCharacter spawnScript = GameObject.FindGameObjectWithTag("Spawn Point").GetComponent<spawnCharacter>();

            // A reset keeps the current song playing and passes true to the spawner; other
            // transitions switch to the level's music and pass false.
            if(currentTransitionType != TransitionType.Reset)
            {
                //load new song!
                musicManagerScript.loadNewSong(currentLevel.levelBackgroundMusic);
                spawnScript.spawnTheCharacter(false);
            }
            else
            {
                spawnScript.spawnTheCharacter(true);
            }
        }
    }
    
    public void newLevelHasLoaded()
    {
        levelInfo currentLevel = GameObject.FindGameObjectWithTag("Level Manager").GetComponent<levelInfo>();

        levelManagerScript.currentLevelType = currentLevel.levelType;
        if(currentLevel.levelType == levelManager.Type.Hub)
        {
            hudManagerScript.displayHUD();
        }
        else if(currentLevel.levelType == levelManager.Type.Puzzle && currentTransitionType != TransitionType.Reset)
        {
            buttonHudManagerScript.displayButtons();
        }

        // Clearing the flag here is what lets the next loadNewLevel call through; the canvas is
        // hidden last, after the enter animation has ended.
        transitionActive = false;
        keyTransition.updateNumber();
        setCanvas(false);
    }
}
