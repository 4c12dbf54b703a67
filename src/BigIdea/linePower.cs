/*
 * Shows a line, drawn by either a tilemap or a sprite, as powered or unpowered through its colour.
 * powerIsOn holds the state. powerOn and powerOff set it, fading the colour over 0.1 seconds in
 * play mode or setting it at once in the editor. OnValidate repaints after inspector edits, and
 * Start records the starting state so _lightUp and _lightFade can move away from it and back.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

public class linePower : MonoBehaviour
{
    [SerializeField] Tilemap myLine;

    [SerializeField] SpriteRenderer myLineSprite;

    [SerializeField] Color onColour;
    [SerializeField] Color offColour;

    void Start()
    {
        // Snapshot of the inspector state; _lightUp and _lightFade compare against this, not
        // against the current powerIsOn.
        if (powerIsOn)
        {
            powerStartsOn = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnValidate()
    {
        if (powerIsOn)
        {
            // An assigned sprite takes precedence, and the tilemap is coloured only when no sprite
            // is set; powerOn and powerOff make the same choice.
            if (myLineSprite == null)
            {
                myLine.color = onColour;
            }
            else
            {
                myLineSprite.color = onColour;
            }
        }
        else
        {
            if (myLineSprite == null)
            {
                myLine.color = offColour;
            }
            else
            {
                myLineSprite.color = offColour;
            }
        }
        
    }

    public bool powerIsOn;
    private bool powerStartsOn;

    public void togglePower()
    {
        if (powerIsOn)
        {
            powerOff();
        }
        else
        {
            powerOn();
        }
    }
    /// <summary>
    /// Moves the line to the opposite of its starting state: a line that starts on is switched off,
    /// and one that starts off is switched on.
    /// </summary>
    public void _lightUp()
    {
        if (powerStartsOn)
        {
            powerOff();
        }
        else
        {
            powerOn();
        }
    }
    /// <summary>
    /// Returns the line to its starting state, undoing _lightUp.
    /// </summary>
    public void _lightFade()
    {
        if (powerStartsOn)
        {
            powerOn();
        }
        else
        {
            powerOff();
        }
    }
    public void powerOn()
    {
        powerIsOn = true;

        // In play mode the colour is tweened; outside play mode it is assigned directly so editor
        // calls show at once.
        if (Application.isPlaying)
        {
            if (myLineSprite == null)
            {
                DOTween.To(() => myLine.color, x => myLine.color = x, onColour, .1f);
            }
            else
            {
                DOTween.To(() => myLineSprite.color, x => myLineSprite.color = x, onColour, .1f);
            }
        }
        else
        {
            if (myLineSprite == null)
            {
                myLine.color = onColour;
            }
            else
            {
                myLineSprite.color = onColour;
            }
        }
    }
    public void powerOff()
    {
        powerIsOn = false;
        if (Application.isPlaying)
        {
            if (myLineSprite == null)
            {
                DOTween.To(() => myLine.color, x => myLine.color = x, offColour, .1f);
            }
            else
            {
                DOTween.To(() => myLineSprite.color, x => myLineSprite.color = x, offColour, .1f);
            }
        }
        else
        {
            if (myLineSprite == null)
            {
                myLine.color = offColour;
            }
            else
            {
                myLineSprite.color = offColour;
            }
        }
    }
}
