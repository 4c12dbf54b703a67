/*
 * Holds a switch's pressed state and sprite. It reports changes to a buttonOptions component,
 * reversing their meaning when the switch is set to start on. _toggleButton flips the state and
 * picks the callback from both the current state and startOn. toggleStartState also flips the
 * displayed state, but records it as the new starting state and fires no callbacks. _turnButtonOff
 * only changes the sprite and flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class touchSwitch : MonoBehaviour
{
   [SerializeField] public bool buttonIsOn;
   [SerializeField] buttonOptions myOptions;
[SerializeField] public SpriteRenderer mySprite;
    [SerializeField] Sprite onSprite;
    [SerializeField] Sprite offSprite;

    public bool startOn;
  
/// <summary>
/// Only has an effect when the button is on. It fires no buttonOptions callback.
/// </summary>
public void _turnButtonOff()
    {
        if(buttonIsOn == true)
        {
                mySprite.sprite = offSprite; 
                buttonIsOn = false;         
        } 
    }
    
    public void _toggleButton()
    { 
        if(buttonIsOn == false)
        {
            // With startOn true the callbacks are reversed. Example: startOn true and button off,
            // so pressing calls buttonLiftedUp. The sprite still shows on either way.
            if(startOn == true)
            {
                myOptions.buttonLiftedUp(); 
               
            } else
            {
               myOptions.buttonPressedDown(); 
               
            }
       mySprite.sprite = onSprite; 
        } else
        {
             if(startOn == true)
            {
                myOptions.buttonPressedDown();
            } else
            {
              myOptions.buttonLiftedUp();
            }
          mySprite.sprite = offSprite; 
           
        } 
     buttonIsOn = !buttonIsOn;
    }


    /// <summary>
    /// startOn ends up equal to the new buttonIsOn. Example: off becomes on, so startOn is true.
    /// </summary>
    public void toggleStartState()
    {
        if(buttonIsOn == false)
        {
           
            startOn = true;
         mySprite.sprite = onSprite; 
        } else
        {
           
            startOn = false;
          mySprite.sprite = offSprite; 
           
        } 
     buttonIsOn = !buttonIsOn;
    }
}
