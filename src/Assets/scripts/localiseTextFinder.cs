/*
 * Sets a UI Text label to the string for localisedTextID in the currently chosen language, using
 * lists found under the object tagged Manager in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class localiseTextFinder : MonoBehaviour
{
    Text myLabel;

    [SerializeField]
    int localisedTextID;

    public int debugLanguage;

    localiseLanguageList languages;

    optionsManagement optionsScript;

    // Start is called before the first frame update
    void Start()
    {
        GameObject man = GameObject.FindGameObjectWithTag("Manager");
        languages = man.GetComponentInChildren<localiseLanguageList>();
        optionsScript = man.GetComponentInChildren<optionsManagement>();
        myLabel = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateText()
    {
        // Must run after Start. It indexes the languages by ax_language and then that language's
        // menuItems by the ID.
        myLabel.text = languages.languages[optionsScript.ax_language].menuItems[localisedTextID];
    }
}
