using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;


/// <summary>
/// Move on to the input screen, uses a variable to store which keybinds are the keybinds
/// We're actually looking for vs which keys the UI originally lists (magnet = 1 but there's a red magnet button)
/// </summary>
public class rebindSaveLoad : MonoBehaviour
{
    //Player Input reference
    [HideInInspector]
    public PlayerInput pi;

    // Saving method
    private const string RebindsKey = "rebinds";
     
    private void OnEnable()
    {
        pi = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerInput>(); //get your player

        loadAllRebinds();
    }

    /// <summary>
    /// Load rebinds
    /// </summary>
    public void loadAllRebinds()
    {
        string rebinds = PlayerPrefs.GetString(RebindsKey, string.Empty); //look for rebinds file
        if (string.IsNullOrEmpty(rebinds)) return; //don't do anything if there isn't one

        pi.actions.LoadBindingOverridesFromJson(rebinds); //set input to that file
        Debug.Log("Rebinds Loaded");
    }

    /// <summary>
    /// Save rebind data
    /// </summary>
    public void saveAllRebinds()
    {
        string rebinds = pi.actions.SaveBindingOverridesAsJson(); //save rebind data as a JSON
        PlayerPrefs.SetString(RebindsKey, rebinds); //store file
        Debug.Log("Rebinds Saved");
    }
    
}
