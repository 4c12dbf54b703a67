/*
 * Keeps a slider and its number label showing a value read each frame from optionsManagement,
 * chosen by the slider's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiSliderUpdater : MonoBehaviour
{
    private Slider mySlider;

    [SerializeField] private optionsManagement oms;

    [SerializeField] private SliderType thisSlider;

    [SerializeField] private Text numberText;
    
    private enum SliderType
    {
        HoldLength,
        CharAudio,
        OtherAudio,
        Music
    }

    // Start is called before the first frame update
    void Start()
    {
        mySlider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rounds to one decimal with Mathf.Round, which sends halves to even: 0.46 shows 0.5, 0.25
        // shows 0.2. Setting value each frame also overwrites whatever the slider held.
        mySlider.value = Mathf.Round(currentSliderStatus(thisSlider) * 10f) / 10f;
        if(thisSlider == SliderType.HoldLength)
        {
            numberText.text = mySlider.value.ToString();
        }
        else
        {
            // Non-hold sliders are shown as a whole percent, e.g. 0.5 becomes "50".
            numberText.text = ((int)(mySlider.value * 100)).ToString();
        }
    }

    private float currentSliderStatus(SliderType sliderToCheck)
    {
        switch(sliderToCheck)
        {
            case SliderType.HoldLength:
                return oms.ax_defaultHold;
            case SliderType.CharAudio:
                return oms.ax_CharacterAudioLevel;
            case SliderType.OtherAudio:
                return 0f;
            case SliderType.Music:
                return 0f;
            default:
                return 0f;   
        }
    }
}
