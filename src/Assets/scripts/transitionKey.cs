using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Collectt Key Transition
/// </summary>
public class transitionKey : MonoBehaviour
{
    //Refrences
    [SerializeField]
    private transitionManager transitonManagerScript;
    private progressManager progressScript;

    [Header("Key Transition")]
    [SerializeField]
    private RectTransform blackOverlay;
    [SerializeField]
    private Image keyIcon;
    [SerializeField]
    private Text keyCountText;

    //Tweening
    [SerializeField]
    private float keyFadeDuration = 0.25f;
    [SerializeField]
    private float textFadeDuration = 0.25f;
    [SerializeField]
    private float intervalBeforeNumber = 0.5f;
    [SerializeField]
    private float intervalAfterNumber = 0.5f;
    [SerializeField]
    private float wipeDuration = 0.8f;
    [SerializeField]
    private Ease easeType;

    //Tweening
    private Sequence keySequence;

    private void Start()
    {
        //reference
        GameObject managerObject = GameObject.FindGameObjectWithTag("Manager");
        progressScript = managerObject.GetComponentInChildren<progressManager>();

        //we need to know how many keys we have
        updateNumber();
    }

    /// <summary>
    /// get the number of keys we have and
    /// update it in the scene
    /// </summary>
    public void updateNumber()
    {
        keyCountText.text = progressScript.totalKeysCollected.ToString();
    }

    /// <summary>
    /// HUD Transition of Key leftng the Scene
    /// </summary>
    public void exitTransitionKey()
    {
        blackOverlay.localScale = new Vector2(0, blackOverlay.localScale.y); //snap black overlay back to exit position
        transitonManagerScript.setCanvas(true); //enable temporary canvas for transition

        Color whiteAlpha = new Color(255, 255, 255, 1);
        Color whiteInvisible = new Color(255, 255, 255, 0);

        keySequence = DOTween.Sequence(); //sequence up transition

        //visual
        keySequence.Append(blackOverlay.DOScaleX(19.2f, wipeDuration).SetEase(easeType)); //hide scene under key transition
        keySequence.Append(keyIcon.DOColor(whiteAlpha, keyFadeDuration)); //reveal keyicon
        keySequence.Append(keyCountText.DOColor(whiteAlpha, textFadeDuration)); //reveal keycount text 
        keySequence.AppendInterval(intervalBeforeNumber); //wait for the player to see the number
        keySequence.AppendCallback(() => { updateNumber(); }); //update text while it's no longer visible
        keySequence.AppendInterval(intervalAfterNumber); //wait while players are reading text
        keySequence.Append(keyIcon.DOColor(whiteInvisible, keyFadeDuration)); //masked by key transition hide key icon / text
        keySequence.Append(keyCountText.DOColor(whiteInvisible, textFadeDuration));


        keySequence.OnComplete(() => { transitonManagerScript.oldLevelHasExited(); }); //sent signal to load the NEW level
    }

    public void enterTransitionKey()
    {
        blackOverlay.DOScaleX(0, wipeDuration).SetEase(easeType).OnComplete(() => { transitonManagerScript.beginLevelLoad(); transitonManagerScript.newLevelHasLoaded(); }); //reveal new level and tell playerManager to load
    }
}
