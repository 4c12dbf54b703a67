using UnityEngine;
using UnityEngine.Audio;
/// <summary>
/// This script is the storage for values that are changes by 
/// options menu settings.
/// </summary>
public class optionsManagement : MonoBehaviour
{
    //CONTROL SETTINGS

    [Header("Accessibility Settings - Control")]
    public bool ax_ControlTypeToggle; //default control scheme where you need to hold to drag
    public bool ax_ControlTypeStay; // unimplemented control scheme where you don't need to hold the button
    public bool ax_ControlTypeSnap; //creates an area around the character in which the magnet snaps to the closest surface
    public float ax_defaultHold = 0.3f;


    //VISUAL SETTINGS
    [Header("Accessibility Settings - Assist")]
    public bool ax_showQuickArrow = false;
    public bool ax_matchColours = false;
    public Color[] ax_Colors;
    public int ax_RedColourID = 0;
    public bool ax_showSymbols = false;

    [Header("Accessibility Settings - Visuals")]
    public bool ax_ShowTrails = true;
    public bool ax_ShowParticles = true;

    public int ax_BlueColourID = 1;
    public Color ax_redMagnetColour = new Color32(221, 14, 19, 255);

    public Color ax_blueMagnetColour = new Color32(15, 142, 190, 255);

    public bool ax_screenShakeOn = true;


    // AUDIO SETTINGS
    [SerializeField]
    private AudioMixerGroup soundEffects;
    [Header("Accessibiltiy Settings - Audio")]
    public float ax_CharacterAudioLevel = 1f;


    //LOCALISATION SETTINGS
    [Header("Localisation")]
    public int ax_language = 0;

    //Getters/Setters from UI
    public void toggleToggleOn(bool value) { this.ax_ControlTypeToggle = value; }
    public void toggleStayOn(bool value) { this.ax_ControlTypeStay = value; }
    public void toggleSnapOn(bool value) { this.ax_ControlTypeSnap = value; }
    public void tweakHoldtime(float value) { this.ax_defaultHold = value; }
    public void toggleQuickArrowOn(bool value) { this.ax_showQuickArrow = value; }
    public void toggleMatchColours(bool value) { this.ax_matchColours = value; }
    public void toggleTrailsOn(bool value) { this.ax_ShowTrails = value; }
    public void toggleParticlesOn(bool value) { this.ax_ShowParticles = value; }
    public void toggleScreenShakeOn(bool value) {  this.ax_screenShakeOn = value;}
    public void toggleShowSymbols(bool value) {  this.ax_showSymbols = value; }
    public void tweakCharAudioLevel(float value) { this.ax_CharacterAudioLevel = value;  }
    private void Start()
    {
        setColours();
    }

    private void Update()
    {
        soundEffects.audioMixer.SetFloat("sfxVolume", Mathf.Log10(ax_CharacterAudioLevel) * 20f); 
        setColours();
    }

    /// <summary>
    /// Sets colours, awaiting dropdown setup
    /// </summary>
    void setColours()
    {
        ax_redMagnetColour = ax_Colors[ax_RedColourID]; //set red colour
        ax_blueMagnetColour = ax_Colors[ax_BlueColourID]; //set blue colour
    }

    /// <summary>
    /// Making sure the defaults are still there and not changed by in-editor.
    /// </summary>
    public void setDefaults()
    {
        this.ax_ControlTypeToggle = true;
        this.ax_ControlTypeStay = false;
        this.ax_ControlTypeSnap = true;
        this.ax_defaultHold = 0.3f;
        this.ax_showQuickArrow = false;
        this.ax_ShowTrails = true;
        this.ax_ShowParticles = true;
        this.ax_CharacterAudioLevel = 1;
        this.ax_screenShakeOn = true;
    }
    public void setDefaultColours()
    {
        this.ax_matchColours = false;
        this.ax_RedColourID = 0;
        this.ax_BlueColourID = 1;
        this.ax_showSymbols = false;
    }
}
