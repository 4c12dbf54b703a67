/*
 * Each frame, shows one of two "disabled" overlays to match the panel's red state. The
 * accessibility option, read once at start from the manager's optionsManagement, decides which
 * overlay goes with which state. With colour matching on, each panel state gets the opposite
 * overlay to the default one. Runs in edit mode as well because of ExecuteAlways.
 */
using UnityEngine;

[ExecuteAlways]
public class electroMagnetColour : MonoBehaviour
{
    [SerializeField]
    PanelFunctions myPanel;

    [SerializeField]
    GameObject redDisabled;

    [SerializeField]
    GameObject blueDisabled;

    [SerializeField]
    GameObject plusSymbol;

    [SerializeField]
    GameObject minusSymbol;

    [SerializeField]
    float timeBetweenChanges;

    optionsManagement optionsManagementScript;

    bool matchingColours;
    bool coloursAreChanging;

    Coroutine changingCoroutine;

    [SerializeField]
    SpriteRenderer mySR;

    [SerializeField]
    BoxCollider2D myBC;

    //----------

    private void Start()
    {
        GameObject managerObject;
        // Without a "Manager" object, the options are never read and matchingColours keeps its
        // default of false.
        managerObject = GameObject.FindGameObjectWithTag("Manager");

        if (managerObject != null)
        {
            optionsManagementScript = managerObject.GetComponentInChildren<optionsManagement>();
            setOptions();
        }
    }

    private void Update()
    {
        // Example: if the panel is red and matching is off, blueDisabled is shown; if it is red
        // and matching is on, redDisabled is shown. The else-if covers the only other bool value,
        // so one branch runs every frame.
        if (myPanel.panelIsRed == true)
        {
            if (matchingColours == true)
            {
                redDisabled.SetActive(true);
                blueDisabled.SetActive(false);
            }

            else
            {
                redDisabled.SetActive(false);
                blueDisabled.SetActive(true);
            }
            
        }
        
        else if (myPanel.panelIsRed == false)
        {
            if (matchingColours == true)
            {
                redDisabled.SetActive(false);
                blueDisabled.SetActive(true);
            }

            else
            {
                redDisabled.SetActive(true);
                blueDisabled.SetActive(false);
            }
        }
        

    }

    private void setOptions()
    {
        // This only ever sets the flag to true, so when the option is off the field simply stays
        // false.
        if (optionsManagementScript.ax_matchColours == true)
        {
            matchingColours = true;
        }
    }
}
