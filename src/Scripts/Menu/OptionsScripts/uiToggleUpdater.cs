/*
 * Mirrors one boolean setting from optionsManagement onto this Toggle every frame, with the
 * setting chosen by thisToggle through a switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiToggleUpdater : MonoBehaviour
{
    private Toggle myToggle;

    [SerializeField] private optionsManagement oms;

    [SerializeField] private ToggleType thisToggle;
    
    private enum ToggleType
    {
        Toggle,
        Stay,
        Snap,
        QuickArrow,
        ShowTrails,
        ShowParticles,
        MatchColour,
        screenShake,
        showSymbols
    }
    
    // Start is called before the first frame update
    void Start()
    {
        myToggle = GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        // Assigning isOn runs the toggle's onValueChanged whenever the stored setting differs from
        // what the toggle shows, and any change made on the toggle itself is overwritten next
        // frame unless it reached oms first.
        myToggle.isOn = currentToggleStatus(thisToggle);
    }

    private bool currentToggleStatus(ToggleType toggleToCheck)
    {
        switch(toggleToCheck)
        {
            case ToggleType.Toggle:
                return oms.ax_ControlTypeToggle;
            case ToggleType.Stay:
                return oms.ax_ControlTypeStay;
            case ToggleType.Snap:
                return oms.ax_ControlTypeSnap;
            case ToggleType.QuickArrow:
                return oms.ax_showQuickArrow;
            case ToggleType.ShowTrails:
                return oms.ax_ShowTrails;
            case ToggleType.ShowParticles:
                return oms.ax_ShowParticles;
            case ToggleType.MatchColour:
                return oms.ax_matchColours;
            case ToggleType.screenShake:
                return oms.ax_screenShakeOn;
            case ToggleType.showSymbols:
                return oms.ax_showSymbols;
            default:
                // Not reached for any declared ToggleType, since each member has its own case.
                return false;
        }
    }

}
