/*
 * Drives a light between on and off. Each state sets a flag, swaps the sprite, and shows or hides
 * a visuals object. toggleStartingPower flips the light and tells the linked ConnectMe to start in
 * the matching state.
 */
using UnityEngine;

public class testingLight : MonoBehaviour
{
[SerializeField] public bool lightOn;
[SerializeField] SpriteRenderer mySR;
[SerializeField] Sprite onSprite;
[SerializeField] Sprite offSprite;
[SerializeField] GameObject visuals;
[SerializeField] ConnectMe myConnectMe;
   /// <summary>
   /// The light flips and ConnectMe is forced to the new state together, so the two start out
   /// matching.
   /// </summary>
   public void toggleStartingPower(){
       if(lightOn) {_turnLightOff();     myConnectMe.forceStartOff();} 
       else {_turnLightOn();   myConnectMe.forceStartOn();}
   }
   
     public void _turnLightOn(){
       lightOn = true;
       mySR.sprite = onSprite;
       visuals.SetActive(true);
       
   } public void _turnLightOff(){
       lightOn = false;
       mySR.sprite = offSprite;
       visuals.SetActive(false);
   }
}
