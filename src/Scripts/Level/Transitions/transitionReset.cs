/*
 * Plays an iris wipe: irisSize is tweened with DOTween and copied into the overlay material's
 * _irisSize each frame while transitionActive is set. The exit tween closes from 1.1 to 0 and then
 * hands control back to transitionManager, whose enter call reopens it to 1.1 before the
 * load-finished callbacks run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class transitionReset : MonoBehaviour
{
    [SerializeField] private transitionManager transitonManagerScript;

    [SerializeField] private RectTransform blackOverlay;

    private float irisSize = 1.1f;
    
    [SerializeField] private float wipeDuration = 0.4f;
    
    [SerializeField] private Ease easeType;

    private bool transitionActive;

    [SerializeField] private Image black;

    private Material blackMaterial;

    private void Start()
    {
        blackMaterial = black.material;
    }

    private void Update()
    {
        if(transitionActive)
        {
            blackMaterial.SetFloat("_irisSize", irisSize);
        }
    }

    public void exitTransitionReset()
    {
        //RESET THE IRIS!
        irisSize = 1.1f;

        transitonManagerScript.setCanvas(true);

        transitionActive = true;

        DOTween.To(()=> irisSize, x=> irisSize = x, 0f, wipeDuration).SetEase(easeType).OnComplete(()=> transitonManagerScript.oldLevelHasExited());
    }

    public void enterTransitionReset()
    {
        DOTween.To(()=> irisSize, x=> irisSize = x, 1.1f, wipeDuration).SetEase(easeType).OnComplete(transitionFinished);
    }

    private void transitionFinished()
    {
        transitonManagerScript.beginLevelLoad();        
        // Cleared between the two callbacks so Update stops writing the shader value once the iris
        // is fully open.
        transitionActive = false;
        transitonManagerScript.newLevelHasLoaded();
    }
}
