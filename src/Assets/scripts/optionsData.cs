using UnityEngine;

/// <summary>
/// Changes and stores what is saved and loaded in the options.
/// </summary>
public class optionsData
{
    public bool toggle; //wether or not player wants to only be able to hold the magnet
    public bool stay; //wether or not the player wants the magnet to stay after being attached
    public bool snap; //wether or not the player wants magnet range assist
    public float hold; //hold time to switch the controls. 
    public bool quick; //wether or not the player wants a quick arrow showing magnet direction
    public bool trails; //toggle positional trails on/off
    public bool particles;//toggle particles on colliding surfaces on/off
    public float charAudio; //toggle %volume of character audio
    public int redColour; //change red magnet colour
    public int blueColour; //change blue magnet colour
    public bool matchColours; //match the magnet colours to the player vision
    public bool screenShakeOn; //entire screen shakes when the player retrracts the magnet
    public bool showSymbols; //select colour blind mode which replaces magnets with a symbol

    public optionsData(bool toggle, bool stay, bool snap, float hold, bool quick, bool trails, bool particles, float charAudio, int redColour, int blueColour, bool matchColours, bool screenShakeOn, bool showSymbols)
    {
        this.toggle = toggle;
        this.stay = stay;
        this.snap = snap;
        this.hold = hold;
        this.quick = quick;
        this.trails = trails;
        this.particles = particles;
        this.charAudio = charAudio;
        this.redColour = redColour;
        this.blueColour = blueColour;
        this.matchColours = matchColours;
        this.screenShakeOn = screenShakeOn;
        this.showSymbols = showSymbols;
    }
    //Prints every option in a single line
    public override string ToString() => $"{toggle}, {stay}, {snap}, {hold}, {quick}, {trails}, {particles}, {charAudio}, {redColour}, {blueColour}, {matchColours}, {screenShakeOn}, {showSymbols}";
}
