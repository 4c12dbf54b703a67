using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Saves and Loads Game Progress
/// based on optionsSaveLoad function
/// </summary>
public class progressSaveLoad : MonoBehaviour
{
    /// <summary>
    /// stores all the values to be retrieved on a new load.
    /// </summary>
    private progressData progressToSave; 
    
    /// <summary>
    /// player progress management script
    /// </summary>
    private progressManager pms;

    private string path = "";
    private string persistentPath = "";

    [SerializeField]
    private bool skipLoading; // skips save loading in development

    [SerializeField]
    private bool resetSave;

    /// <summary>
    /// Debugging - hit save in the inspector
    /// to save keys
    /// </summary>
    [ContextMenu("Save")]
    void save()
    {
        CreatePlayerData();
        SaveData();
    }

    /// <summary>
    /// Debugging - hit load in the inspector
    /// to load save
    /// </summary>
    [ContextMenu("Load")]
    void load()
    {
        LoadData();
    }

    private void OnEnable()
    {
        pms = this.GetComponent<progressManager>(); // get player progress script
        SetPaths();

        if(resetSave)
        {
            SaveData();
        }
        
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
        progressToSave = new progressData(pms.keysCollected);
    }

    /// <summary>
    /// Retrieve loaded data based on optionsSaveLoad
    /// </summary>
    /// <param name="data"></param>
    void RetreivePlayerData(progressData data)
    {
        pms.keysCollected = data.keysCollectedSave;

        Debug.Log("Loading complete");
    }
    void SetPaths()
    {
        persistentPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "ProgessSaveData.json";
        path = persistentPath;
    }

    public void SaveData()
    {
        CreatePlayerData(); //make sure playerdata is current
        string path = this.path; //grab save path
        Debug.Log("Saving Data at " + path);
        string jsonString = JsonUtility.ToJson(progressToSave); //convert save data to string
        Debug.Log(jsonString);
        using (StreamWriter sw = new StreamWriter(path)) //writing it with streamwriter so we can over-write settings
        {
            sw.Write(jsonString); //write data
        }
    }

    public void LoadData()
    {
        if(!skipLoading && File.Exists(path)) //no save file before the first key: nothing to load
        {
            using (StreamReader sr = new StreamReader(path)) //read
            {
                Debug.Log("loading from " + path);
                string jsonString = sr.ReadToEnd(); //stream in settings var
                Debug.Log(jsonString);
                progressData SaveData = JsonUtility.FromJson<progressData>(jsonString); //convert jsonstring to progressData object
                Debug.Log(SaveData.ToString());
                RetreivePlayerData(SaveData); //retrieve actual values
            }
        }
    }
}
