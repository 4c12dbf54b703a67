using UnityEngine;

/// <summary>
/// Update also runs in edit mode, so the overlays follow panelIsOn in the editor.
/// </summary>
[ExecuteAlways]
public class electroMagnetPower : MonoBehaviour
{
    [SerializeField]
    GameObject onDisabled;

    [SerializeField]
    GameObject offDisabled;

    [SerializeField]
    PanelFunctions myPanel;

    //----------

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Exactly one overlay is active at a time; a powered panel hides onDisabled.
        if (myPanel.panelIsOn == true)
        {
            onDisabled.SetActive(false);
            offDisabled.SetActive(true);
        }

        else 
        {
            onDisabled.SetActive(true);
            offDisabled.SetActive(false);
        }
    }
}
