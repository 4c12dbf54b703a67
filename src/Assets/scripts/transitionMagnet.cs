using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class transitionMagnet : MonoBehaviour
{
    //Refrences
    [SerializeField]
    private transitionManager transitonManagerScript;

    //Magnet Transition variables
    [Header("Magnet Transition")]
    [SerializeField]
    private RectTransform blackOverlay;
    [SerializeField]
    private Image black;
    private Material blackMaterial;
    [SerializeField]
    private Image magnetIcon;

    [SerializeField]
    private float magnetFadeDuration = 0.25f;
    [SerializeField]
    private float magnetHoldDuration = 0.8f;
    [SerializeField]
    private float wipeDuration = 0.8f;

    private Sequence magSequence;

    //Iris
    private float irisSize = 1.1f; //initial iris size (back to front: 2 = open, 1.1 = closed, 0 = filled in)

    [SerializeField]
    private Ease easeType;

    private bool transitionActive;

    //Level Intro
    [Header("Level Intro")]
    [SerializeField]
    private GameObject levelStart;
    [SerializeField]
    private Text levelName;
    [SerializeField]
    private TextMeshProUGUI levelNamer;
    [SerializeField]
    private float howLongToShowLevelName;
    [SerializeField]
    private float textFadeDuration;
    [SerializeField]
    private RectTransform borders;
    [SerializeField]
    private float borderRevealDuration;

    [Header("Audio")]
    [SerializeField]
    private AudioSource whooshSFX;

    private void Start()
    {
        blackMaterial = black.material;
    }
    private void Update()
    {
        if(transitionActive)
        {
            blackMaterial.SetFloat("_irisSize", irisSize); //update inspector live 
        }  
    }
    public void exitTransitionMagnet()
    {
        irisSize = 1.1f; //start off iris closed
        transitonManagerScript.setCanvas(true); //enable transition canvas

        transitionActive = true; //start transition
        DOTween.To(() => irisSize, x => irisSize = x, 0, wipeDuration).SetEase(easeType).OnComplete(() => { transitonManagerScript.oldLevelHasExited(); }); //go from fully closed to fully open (scene not visible)
    }

    /// <summary>
    /// transition in to the new scene via magnet transition
    /// </summary>
    /// <param name="nextSceneName"></param>
    public void enterTransitionMagnet(string nextSceneName)
    {
        //level name setup
        levelStart.SetActive(true);
        borders.DOScaleY(1, 0);
        levelNamer.DOFade(1,0);

        //colour references
        Color whiteAlpha = new Color(255, 255, 255, 1);
        Color whiteInvisible = new Color(255, 255, 255, 0);

        //sequence up animations
        magSequence = DOTween.Sequence();
        magSequence.Append(magnetIcon.DOColor(whiteAlpha, magnetFadeDuration));
        magSequence.AppendInterval(magnetHoldDuration);
        magSequence.AppendCallback(() => transitonManagerScript.beginLevelLoad()); //await for magnet snap, tell playerManager to load
        magSequence.Append(magnetIcon.DOColor(whiteInvisible, magnetFadeDuration));
        magSequence.AppendCallback(() => { whooshSFX.Play(); });

        //animate level name in during snap
        magSequence.AppendCallback(nameLevel);
        magSequence.Append(DOTween.To(() => irisSize, x => irisSize = x, 1.1f, wipeDuration).SetEase(easeType)); //await for snap

        //hold on level name for a bit
        magSequence.AppendInterval(howLongToShowLevelName);

        //screen wipe to WHITE
        magSequence.Append(levelNamer.DOFade(0, textFadeDuration));
        magSequence.Append(borders.DOScaleY(1.45f, borderRevealDuration).OnComplete(transitionFinished)); //reveal new level / run warp effects / hide warp effects
    }

    /// <summary>
    /// Above function calls this to update what it says in the level start text
    /// set too so if I have custom text on a per-level basis I can add that here
    /// </summary>
    private void nameLevel()
    {
        levelNamer.text = transitonManagerScript.DisplayName;
    }

    /// <summary>
    /// Stop the transition playing.
    /// started here when the level has loaded.
    /// </summary>
    private void transitionFinished()
    {
        transitionActive = false; //turn transition off
        transitonManagerScript.newLevelHasLoaded(); //signal to deactivate transition script
    }
}
