/*
 * Colours a magnet panel red or blue. For electro panels, it also moves a child field between
 * layers depending on whether the player is carrying a magnet of the other colour. setColours
 * records the polarity in iAmRed and paints the default red or blue. In play mode it then calls
 * setOptions, which repaints the panel, light, chevron particles, symbol and highlight from the
 * accessibility settings on the object tagged Manager. Start must run first, because it finds that
 * settings component; without it, setOptions does nothing and the plain colours from setColours
 * remain.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using MyBox;

public class PanelColour : MonoBehaviour
{
    [Header("Colours")]
    SpriteRenderer mySprite;
    [SerializeField] bool updateColoursAlways;

    [SerializeField] public bool iAmRed;
    optionsManagement optionsManagementScript;

    [Header("Accessibility Settings")]
    [SerializeField] SpriteRenderer axSymbol;
    [SerializeField] Sprite spritePlus;
    [SerializeField] Sprite spriteMinus;

    [Header("Add Electro Panel Settings")]
    // A checkbox used to say whether or not this panel is an electro panel. 
    // Electro panels have extra conditions placed on them in their scripts.
    [SerializeField] public bool electroPanel = true;

    [Header("Electro Panel Only")]
    [SerializeField] UnityEngine.Experimental.Rendering.Universal.Light2D myLight;
    [SerializeField] SpriteRenderer mySpriteLight;

    /// <summary>
    /// Found in Start only for electro panels, like carryScript below; Update relies on both being
    /// set whenever electroPanel is true.
    /// </summary>
    PanelFieldManager myFieldManager;

    [SerializeField] public ParticleSystem myChevrons;
    [SerializeField] public ParticleSystem mySymbols;

    [SerializeField] public GameObject magneticField;
    [SerializeField] public GameObject magneticFieldL;
    [SerializeField] public GameObject magneticFieldR;
    Character.Carry carryScript;

    [Header("Add Highlight Settings")]
    [SerializeField] SpriteRenderer highlightSR;

    /// <summary>
    /// Polarity actually shown on an electro panel after the accessibility options: equal to
    /// iAmRed, or its opposite when colours are matched.
    /// </summary>
    bool iAmRedOverride;

    void Start()
    {
        if (electroPanel == true)
        {
            myFieldManager = GetComponentInChildren<PanelFieldManager>();
            carryScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Character.Carry>();
        }
        GetComponents();
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        // With no Manager object the options stay null, so setOptions and the per-frame refresh
        // leave the colours as setColours painted them.
        if (manager != null)
        {
            optionsManagementScript = manager.GetComponentInChildren<optionsManagement>();
            setOptions();
        }
    }

    public void GetComponents()
    {
        mySprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (electroPanel == true)
        {
            if (carryScript.carryingAnObject == true)
            {
                // True when the carried magnet's colour differs from this panel (an exclusive-or).
                // A red magnet with a blue panel moves the field to layer 11. A red magnet with a
                // red panel, or carrying nothing, keeps it on layer 2.
                if (carryScript.holdingARedMagnet == true && iAmRed == false || carryScript.holdingARedMagnet == false && iAmRed == true)
                {
                    myFieldManager.changeTheLayer(11);
                }
                else
                {
                    myFieldManager.changeTheLayer(2);
                }
            }
            else
            {
                myFieldManager.changeTheLayer(2);
            }
        }

        // Re-applying the options every frame lets accessibility changes show on this panel
        // without another setColours call.
        if (updateColoursAlways == true)
        {
            setOptions();
        }
    }

    [ContextMenu("becomeRed")]
    void becomeRed()
    {
        setColours(true);
    }

    [ContextMenu("becomeBlue")]
    void becomeBlue()
    {
        setColours(false);
    }

    public void setColours(bool red)
    {
        // Fetched again here because this can run from the context menu in the editor, before
        // Start has cached the renderer.
        GetComponents();
        if (red == true)
        {
            mySprite.color = Color.red;
            if (electroPanel == true)
            {
                myLight.color = Color.red;
            }

            axSymbol.sprite = spritePlus;

            // The highlight takes the panel's opposite colour: blue for a red panel, red for a
            // blue one.
            if (highlightSR != null)
            {
                highlightSR.color = Color.blue;
            }

            iAmRed = true;
        }
        else
        {
            mySprite.color = Color.blue;
            if (electroPanel == true)
            {
                myLight.color = Color.blue;
            }

            axSymbol.sprite = spriteMinus;

            if (highlightSR != null)
            {
                highlightSR.color = Color.red;
            }

            iAmRed = false;
        }

        // In play mode setOptions may repaint everything just set here with the option colours. In
        // the editor only the electro chevrons are coloured directly, since no options component
        // has been found.
        if (Application.isPlaying)
        {
            setOptions();
        }
        else if (electroPanel == true)
        {
            var main = myChevrons.main;
            if (iAmRed == true)
            {
                main.startColor = Color.red;
            }
            else
            {
                main.startColor = Color.blue;
            }
        }
    }

    [ContextMenu("setOptions")]
    void set()
    {
        setOptions();
    }

    public void setOptions()
    {
        if (optionsManagementScript != null)
        {
            if (electroPanel == true)
            {
                // Matching colours inverts the displayed polarity: a red panel gets the minus
                // symbol and is painted with the blue magnet colour, and the reverse for a blue
                // panel.
                if (optionsManagementScript.ax_matchColours == true)
                {
                    if (iAmRed == true)
                    {
                        if (axSymbol != null) axSymbol.sprite = spriteMinus;
                    }
                    else
                    {
                        if (axSymbol != null) axSymbol.sprite = spritePlus;
                    }
                    iAmRedOverride = !iAmRed;
                }
                else
                {
                    if (iAmRed == true)
                    {
                        if (axSymbol != null) axSymbol.sprite = spritePlus;
                    }
                    else
                    {
                        if (axSymbol != null) axSymbol.sprite = spriteMinus;
                    }
                    iAmRedOverride = iAmRed;
                }

                // The symbol particles are forced to billboard rendering on every call.
                mySymbols.GetComponent<ParticleSystemRenderer>().renderMode = ParticleSystemRenderMode.Billboard;

                if (axSymbol != null)
                {
                    if (optionsManagementScript.ax_showSymbols == true)
                    {
                        axSymbol.enabled = true;
                    }
                    else
                    {
                        axSymbol.enabled = false;
                    }
                }

                // Panel, light and chevrons follow iAmRedOverride rather than iAmRed. The chevrons
                // keep the option colour's RGB but use alpha 0.35, so a pure red option gives (1,
                // 0, 0, 0.35).
                var main = myChevrons.main;
                if (iAmRedOverride == true)
                {
                    mySprite.color = optionsManagementScript.ax_redMagnetColour;
                    myLight.color = optionsManagementScript.ax_redMagnetColour;
                    Color newrcolor = new Color(optionsManagementScript.ax_redMagnetColour.r, optionsManagementScript.ax_redMagnetColour.g, optionsManagementScript.ax_redMagnetColour.b, 0.35f);
                    main.startColor = newrcolor;
                }
                else
                {
                    mySprite.color = optionsManagementScript.ax_blueMagnetColour;
                    myLight.color = optionsManagementScript.ax_blueMagnetColour;
                    Color newbcolor = new Color(optionsManagementScript.ax_blueMagnetColour.r, optionsManagementScript.ax_blueMagnetColour.g, optionsManagementScript.ax_blueMagnetColour.b, 0.35f);
                    main.startColor = newbcolor;
                }
            }
            else
            {
                if (axSymbol != null)
                {
                    if (optionsManagementScript.ax_showSymbols == true)
                    {
                        axSymbol.enabled = true;
                    }
                    else
                    {
                        axSymbol.enabled = false;
                    }
                }

                // Non-electro panels always show their true polarity; matchColours only changes
                // the highlight below.
                if (iAmRed == true)
                {
                    mySprite.color = optionsManagementScript.ax_redMagnetColour;
                    if (axSymbol != null)
                    {
                        axSymbol.sprite = spritePlus;
                    }
                }
                else
                {
                    mySprite.color = optionsManagementScript.ax_blueMagnetColour;
                    if (axSymbol != null)
                    {
                        axSymbol.sprite = spriteMinus;
                    }
                }

                if (highlightSR != null)
                {
                    // With matching on, the highlight takes the panel's own colour; otherwise it
                    // takes the opposite one, like the defaults in setColours.
                    if (optionsManagementScript.ax_matchColours == true)
                    {
                        if (iAmRed == true)
                        {
                            highlightSR.color = optionsManagementScript.ax_redMagnetColour;
                        }
                        else
                        {
                            highlightSR.color = optionsManagementScript.ax_blueMagnetColour;
                        }
                    }
                    else
                    {
                        if (iAmRed == true)
                        {
                            highlightSR.color = optionsManagementScript.ax_blueMagnetColour;
                        }
                        else
                        {
                            highlightSR.color = optionsManagementScript.ax_redMagnetColour;
                        }
                    }
                }
            }


        }
    }
}
