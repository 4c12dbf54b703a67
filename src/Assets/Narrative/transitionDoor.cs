/*
 * Runs the door-style screen wipe by tweening a single offset value and writing it into the
 * overlay material's "_rectOff" vector every frame while a transition runs. exitTransitionDoors
 * turns on the manager's canvas and tweens the offset from -1 to 0, then reports that the old
 * level has exited. enterTransitionDoors tweens it back to -1 and finishes by starting the level
 * load and reporting the new level as loaded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class transitionDoor : MonoBehaviour
{

 [SerializeField] private transitionManager transitonManagerScript;
 [SerializeField] private RectTransform blackOverlay;
 [SerializeField] private float wipeDuration = .4f;
 [SerializeField] private Ease easeType;
 private bool transitionActive;
 [SerializeField] private Image black;
 private Material blackMaterial;
 /// <summary>
 /// Written into the y component of "_rectOff". -1 and 0 are the two ends of the wipe.
 /// </summary>
 private float doorOffset = -1f;
    // Start is called before the first frame update
    void Start()
    {
     // Image.material gives the material in use, so the vector set here changes what this image
     // draws.
     blackMaterial = black.material;
         blackMaterial.SetVector("_rectOff", new Vector4(0f, -1, 0f, 0f));
    }

    // Update is called once per frame
    void Update()
    {
      if(transitionActive == true)
      {
        // The material is only updated while transitionActive is true, so the last written offset
        // stays after a transition ends.
        blackMaterial.SetVector("_rectOff", new Vector4(0f, doorOffset, 0f, 0f));
      }
    }

    public void exitTransitionDoors()
    {
        doorOffset = -1;
        

        transitonManagerScript.setCanvas(true);
        transitionActive = true;
       // The offset goes from -1 to 0 over wipeDuration seconds. The manager is notified only once
       // the wipe completes.
       DOTween.To(() => doorOffset, x => doorOffset = x, 0f,wipeDuration).SetEase(easeType).OnComplete(() => transitonManagerScript.oldLevelHasExited());      
     }
   
    public void enterTransitionDoors()
    {     
    
         // The tween starts from whatever doorOffset holds, normally 0 after exitTransitionDoors.
         // It does not set transitionActive itself.
         DOTween.To(() => doorOffset, x => doorOffset = x, -1f,wipeDuration).SetEase(easeType).OnComplete(transitionFinished);   
    }
   
    
    private void transitionFinished()
    {

        // beginLevelLoad runs before newLevelHasLoaded, and updates stop in between, so the
        // material keeps the -1 offset reached at the end of the tween.
        transitonManagerScript.beginLevelLoad();
        transitionActive = false;
        transitonManagerScript.newLevelHasLoaded();

    }
}
