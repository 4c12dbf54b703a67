/*
 * Turns a rigidbody-driven blade over with DOTween, either between about 1 and ±179 degrees or
 * back again, depending on which of four boxes reports a hit. flipBlade is the entry point. It
 * ignores new hits while a flip is running. Boxes 1 and 4 choose the clockwise tweens and boxes 2
 * and 3 the anticlockwise ones. The upsideDown state picks between the turn-over tweens and the
 * turn-back tweens. Each tween's completion callback clears the flipping flag and records the
 * blade's new orientation.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

public class spinSwitch : MonoBehaviour
{ 
/// <summary>
/// Multiplies spinSpeed for every tween. Nothing here changes it from 1.
/// </summary>
private float spinMulti = 1;
[SerializeField]private float spinSpeed = 0.5f;
private Rigidbody2D myRB;
/// <summary>
/// True from the moment flipBlade starts a tween until its OnComplete runs. It blocks overlapping
/// flips.
/// </summary>
private bool flipping;
private bool upsideDown;
[SerializeField]private Ease easeType;

void Start()
{
    myRB = GetComponent<Rigidbody2D>();
}

void Update()
{
  
}  
    void spinTheBladeAntiClockwise(){
        // The rotation snaps to a known start angle before each tween, so every flip covers the
        // same arc whatever the blade's current angle. With SetSpeedBased the second DORotate
        // argument is read as a speed, not a duration.
        myRB.rotation = 1;
       myRB.DORotate(-179, spinSpeed * spinMulti).SetSpeedBased().SetEase(easeType).OnComplete(flipDownComplete);
    }
     void spinTheBladeClockwise(){
        myRB.rotation = 1;
       myRB.DORotate(179, spinSpeed * spinMulti).SetSpeedBased().SetEase(easeType).OnComplete(flipDownComplete);
    }
    void spinTheBladeUpAntiClockwise(){
        myRB.rotation = 179;
       myRB.DORotate(- 1, spinSpeed * spinMulti).SetSpeedBased().SetEase(easeType).OnComplete(flipUpComplete);
       // upsideDown is set to true at the start of this turn-back, and flipUpComplete sets it to
       // false when the tween ends.
       upsideDown = true;
    }    void spinTheBladeUpClockwise(){
        myRB.rotation = -179;
       myRB.DORotate(1, spinSpeed * spinMulti).SetSpeedBased().SetEase(easeType).OnComplete(flipUpComplete);
        upsideDown = true;
    }
    
    void flipDownComplete(){
        upsideDown = true;
        flipping = false;
    }   
        void flipUpComplete(){
        upsideDown = false;
        flipping = false;
    }
    
    /// <summary>
    /// incomingSpeed does not affect the flip. Any bladeBox outside 1 to 4 starts no tween but
    /// still leaves flipping true.
    /// </summary>
    public void flipBlade(int bladeBox, float incomingSpeed){
        if(flipping == false)
        {
            flipping = true;
        if(bladeBox == 1)
        {
            if(upsideDown)
            {
                spinTheBladeUpClockwise();
            }
            else {spinTheBladeClockwise();}
           
        }
         else if (bladeBox == 2)
        {
              if(upsideDown)
            {
                spinTheBladeUpAntiClockwise();
            }
            else {spinTheBladeAntiClockwise();}
           

        }
         else if (bladeBox == 3)
        {
               if(upsideDown)
            {
                spinTheBladeUpAntiClockwise();
            }
            else {spinTheBladeAntiClockwise();}
           
        }    
           else if (bladeBox == 4)
        {
           if(upsideDown)
            {
                spinTheBladeUpClockwise();
            }
            else {spinTheBladeClockwise();}
        }
    }
    }
}
