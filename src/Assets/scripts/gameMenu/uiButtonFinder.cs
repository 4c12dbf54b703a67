/*
 * Maps a control's display name to a sprite in the inspector-filled buttonSprites list through an
 * exact, case-sensitive string switch. Several names share one sprite; for example, "Shift", "Left
 * Shift" and "Right Shift" all return index 27. The highest index used is 38, so the list needs at
 * least 39 entries for every case to resolve. A name whose index is beyond the list's count throws
 * ArgumentOutOfRangeException. The tutorial popup sends "empty" for one-character keyboard keys
 * and prints the key as text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//this script's job is just to list all the sprites we'll need & have an array they can be grabbed from
public class uiButtonFinder : MonoBehaviour
{
    public List<Sprite> buttonSprites; //store the sprites in here

    public Sprite getControllerIcon(string buttonMap)
    {
        // A null name matches no case and falls through to default.
        switch (buttonMap)
        {
            case "Triangle":
            return buttonSprites[0];

            case "Square":
            return buttonSprites[1];

            case "Circle":
            return buttonSprites[2];

            case "Cross":
            return buttonSprites[3];

            // The indices interleave: L1 4, R1 5, L2 6, R2 7.
            case "L1":
            return buttonSprites[4];

            case "L2":
            return buttonSprites[6];

            // The short and long names of the same stick press share one sprite.
            case "L3":
            return buttonSprites[8];

            case "Left Stick Press":
            return buttonSprites[8];

            case "R1":
            return buttonSprites[5];

            case "R2":
            return buttonSprites[7];
            
            case "R3":
            return buttonSprites[17];

            case "Right Stick Press":
            return buttonSprites[17];

            // The long and abbreviated bumper and trigger names resolve to the same index.
            case "Left Bumper":
            return buttonSprites[13];

            case "LB":
            return buttonSprites[13];

            case "Left Trigger":
            return buttonSprites[15];
            
            case "LT":
            return buttonSprites[15];

            case "Right Bumper":
            return buttonSprites[14];
            
            case "RB":
            return buttonSprites[14];

            case "Right Trigger":
            return buttonSprites[16];

            case "RT":
            return buttonSprites[16];

            // Single letters map to gamepad face buttons, which is why one-character keyboard
            // names are routed to "empty" instead.
            case "Y":
            return buttonSprites[9];

            case "X":
            return buttonSprites[10];

            case "B":
            return buttonSprites[11];

            case "A":
            return buttonSprites[12];

            case "L":
            return buttonSprites[22];

            case "R":
            return buttonSprites[23];

            case "ZL":
            return buttonSprites[25];

            // ZR takes 24 and ZL 25, the reverse of the L and R order.
            case "ZR":
            return buttonSprites[24];

            case "Touchpad Press":
            return buttonSprites[37];

            case "listening":
            return buttonSprites[36];

            case "Shift":
            return buttonSprites[27];

            case "Right Shift":
            return buttonSprites[27];

            case "Left Shift":
            return buttonSprites[27];

            // Both spellings and both sides of the modifier key share one sprite, as with Shift,
            // Alt and System.
            case "Control":
            return buttonSprites[28];

            case "Ctrl":
            return buttonSprites[28];

            case "Right Control":
            return buttonSprites[28];

            case "Left Control":
            return buttonSprites[28];

            case "Alt":
            return buttonSprites[34];

            case "Right Alt":
            return buttonSprites[34];

            case "Left Alt":
            return buttonSprites[34];

            case "System":
            return buttonSprites[29];

            case "Right System":
            return buttonSprites[29];

            case "Left System":
            return buttonSprites[29];

            case "Space":
            return buttonSprites[30];

            case "Tab":
            return buttonSprites[33];

            case "Enter":
            return buttonSprites[32];

            // Used with the key's own character shown in text over this sprite.
            case "empty":
            return buttonSprites[38];

            // Any unmatched name, including an unknown keyboard key, gets this sprite.
            default:
            return buttonSprites[35];
        }
    }
}
