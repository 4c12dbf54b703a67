/*
 * Pauses and unpauses the game by setting Time.timeScale and switching the player's PlayerInput
 * between the menu and gameplay action maps, raising UnityEvents at each step. Closing can also
 * save rebinds and options through the two save scripts.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using Character;

public class uiManagement : MonoBehaviour
{
    public GameObject pauseMenu;
    [HideInInspector]public PlayerInput pi;

    [SerializeField] private optionsSaveLoad saveLoadScript;
    [SerializeField] private rebindSaveLoad inputScript;

    [SerializeField] public UnityEvent onPause = new UnityEvent();

    [SerializeField] public UnityEvent onUnpause = new UnityEvent();

    [SerializeField] public UnityEvent onCloseOptions = new UnityEvent();

    // Start is called before the first frame update
    void Start()
    {
        // The cached PlayerInput is only refreshed here and in getCharacter, so after the player
        // object changes getCharacter must run before pausing.
        pi = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerInput>();
    }

    public void openPauseMenu()
    {
        Time.timeScale = 0f;
        pi.SwitchCurrentActionMap("Menu Controls");
        onPause.Invoke();
    }

    public void shutPauseMenu()
    {
        closePauseMenu(true, true);
    }

    public void closePauseMenu(bool shouldUpdateRebinds, bool shouldUpdateOptions)
    {
        Time.timeScale = 1f;
        // Time scale returns to 1 before the menu hides and the saves run; onUnpause fires last.
        pi.SwitchCurrentActionMap("Player Input");
        pauseMenu.SetActive(false);

        if(shouldUpdateRebinds == true)
        {
            updateRebinds();
        }
        if(shouldUpdateOptions == true)
        {
            updateOptions();
        }
        onUnpause.Invoke();
    }

    public void closeOptions()
    {
        onCloseOptions.Invoke();
    }

    public void updateRebinds()
    {
        inputScript.saveAllRebinds();
    }

    public void updateOptions()
    {
        saveLoadScript.SaveData();
    }

    public void getCharacter()
    {
        pi = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerInput>();
    }

    public void allowTabs(bool allowThem)
    {
        // Looks up the player on each call rather than using the cached pi.
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Pause>().allowTabs(allowThem);
    }
}
