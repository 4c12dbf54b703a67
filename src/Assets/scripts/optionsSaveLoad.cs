using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;

public class optionsSaveLoad : MonoBehaviour
{
    /// <summary>
    /// stores all the values to be retrieved on a new load.
    /// </summary>
    private optionsData optionsToSave; 
    
    /// <summary>
    /// player options management script
    /// </summary>
    private optionsManagement oms;

    private string path = "";

    [SerializeField]
    private bool skipLoading; // skips save loading in development

    /// <summary>
    /// Debugging - hit save in the inspector
    /// to save current settings
    /// </summary>
    [ContextMenu("Save")]
    void save()
    {
        CreatePlayerData();
        SaveData();
    }

    /// <summary>
    /// Debugging - hit load in the inspector
    /// to load each new file save
    /// </summary>
    [ContextMenu("Load")]
    void load()
    {
        LoadData();
    }

    private void OnEnable()
    {
        oms = this.GetComponent<optionsManagement>(); // get player options script
        SetPaths();
        
        if (!skipLoading) //skip loading in development
        {
            LoadData(); //load settings file
        }
    }

    /// <summary>
    /// Adds player settings to save data
    /// Make sure no settings are missed out!
    /// </summary>
    void CreatePlayerData()
    {
        optionsToSave = new optionsData(oms.ax_ControlTypeToggle, 
            oms.ax_ControlTypeStay, 
            oms.ax_ControlTypeSnap, 
            oms.ax_defaultHold, 
            oms.ax_showQuickArrow, 
            oms.ax_ShowTrails, 
            oms.ax_ShowParticles, 
            oms.ax_CharacterAudioLevel, 
            oms.ax_RedColourID, 
            oms.ax_BlueColourID, 
            oms.ax_matchColours,
            oms.ax_screenShakeOn,
            oms.ax_showSymbols);
    }

    /// <summary>
    /// Retrieve loaded data based on:
    /// https://stackoverflow.com/questions/37609335/saving-and-loading-from-JSON-files-and-overriding-existing-saves-in-unity
    /// </summary>
    /// <param name="data"></param>
    void RetreivePlayerData(optionsData data) //referred to above link
    {
        oms.ax_ControlTypeToggle = data.toggle;
        oms.ax_ControlTypeStay = data.stay;
        oms.ax_ControlTypeSnap = data.snap;
        oms.ax_defaultHold = data.hold;
        oms.ax_showQuickArrow = data.quick;
        oms.ax_ShowTrails = data.trails;
        oms.ax_ShowParticles = data.particles;
        oms.ax_CharacterAudioLevel = data.charAudio;
        oms.ax_RedColourID = data.redColour;
        oms.ax_BlueColourID = data.blueColour;
        oms.ax_matchColours = data.matchColours;
        oms.ax_screenShakeOn = data.screenShakeOn;
        oms.ax_showSymbols = data.showSymbols;

        Debug.Log("Loading complete");
    }
    void SetPaths()
    {
        path = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "SaveData.json";
    }

    public void SaveData()
    {
        CreatePlayerData(); //make sure playerdata is current
        string path = this.path; //grab save path
        Debug.Log("Saving Data at " + path);
        string jsonString = JsonUtility.ToJson(optionsToSave); //convert save data to string
        Debug.Log(jsonString);
        using (StreamWriter sw = new StreamWriter(path)) //writing it with streamwriter so we can over-write settings
        {
            sw.Write(jsonString); //write data
        }
    }

    public void LoadData()
    {
        string path = File.Exists(this.path) ? this.path : Application.dataPath + Path.AltDirectorySeparatorChar + "SaveData.json"; //nothing saved yet: the shipped defaults
        if (!File.Exists(path)) return; //no settings file at all: keep the current settings
        using (StreamReader sr = new StreamReader(path)) //read
        {
            Debug.Log("loading from " + path);
            string jsonString = sr.ReadToEnd(); //stream in settings var
            Debug.Log(jsonString);
            optionsData SaveData = JsonUtility.FromJson<optionsData>(jsonString); //convert jsonstring to OptionsData object
            Debug.Log(SaveData.ToString());
            RetreivePlayerData(SaveData); //retrieve actual values
        }
    }
}
