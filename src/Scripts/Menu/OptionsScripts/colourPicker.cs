/*
 * Lets the player pick a colour for one magnet from a row of swatch buttons, reading and writing
 * the colour IDs stored in optionsManagement; redMagnetBrain decides which magnet this picker
 * serves.
 */
using UnityEngine;
using UnityEngine.UI;

public class colourPicker : MonoBehaviour
{
    [SerializeField] private Image redMagnetImage;
    [SerializeField] private Image blueMagnetImage;

    [SerializeField] private optionsManagement optionsScript;

    public Button[] buttons;

    [SerializeField] private RectTransform plusIcon;
    [SerializeField] private RectTransform minusIcon;

    [SerializeField] private bool redMagnetBrain = true;

    void Start()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            // Swatch i takes ax_Colors[i], so the button order must match the colour list and that
            // list needs at least as many entries as there are buttons.
            buttons[i].GetComponent<Image>().color = optionsScript.ax_Colors[i];
        }
    }

    void Update()
    {   
        if(redMagnetBrain)
        {
            redMagnetImage.color = optionsScript.ax_redMagnetColour;
            plusIcon.position = buttons[optionsScript.ax_RedColourID].transform.position;
        }
        else
        {
            blueMagnetImage.color = optionsScript.ax_blueMagnetColour;
            minusIcon.position = buttons[optionsScript.ax_BlueColourID].transform.position;
        }
    }

    public void chooseMagnet(bool red)
    {
    }

    public void pickColour(int buttonID)
    {
        if(redMagnetBrain)
        {
            // A colour the other magnet holds is refused, e.g. with blue on ID 2, pickColour(2)
            // leaves red unchanged, so the two never share one.
            if(optionsScript.ax_BlueColourID != buttonID)
            {
                optionsScript.ax_RedColourID = buttonID;
            }
        }
        else
        {
            if(optionsScript.ax_RedColourID != buttonID)
            {
                optionsScript.ax_BlueColourID = buttonID;
            }          
        }
    }

}
