using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Use with the GUI/Canvas
/// Used to arrange GUI elements
/// </summary>
public class hudKeyInventory : MonoBehaviour
{
    //Tweening Setup
    [SerializeField] private RectTransform rect;
    [SerializeField] private float popInSpeed;
    [SerializeField] private Ease easeInType;
    [SerializeField] private Ease easeOutType;

    [SerializeField] private float intervalBeforeNumber;
    [SerializeField] private float intervalBeforeHide;

    private progressManager progressManagerScript;
    private Text numberOfKeysLabel;
    private Sequence hudSequence;

    private void Start()
    {
        //Script Setup
        progressManagerScript = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<progressManager>(); //save game progress 

        //Label and Display Setup
        numberOfKeysLabel = this.GetComponentInChildren<Text>();
        numberOfKeysLabel.text = progressManagerScript.totalKeysCollected.ToString();
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Animation for HUD when collecting the key.
    /// Shows the numbers of individual keys collected during that scene
    /// (the amount is read-only)
    /// </summary>
    public void showHUD()
    {
        hudSequence = DOTween.Sequence();
        hudSequence.Append(rect.DOAnchorPosY(0, popInSpeed).SetEase(easeInType));
        hudSequence.AppendInterval(intervalBeforeNumber);
        hudSequence.AppendCallback(() => { numberOfKeysLabel.text = progressManagerScript.totalKeysCollected.ToString(); }); //update number
        hudSequence.AppendInterval(intervalBeforeHide);
        hudSequence.Append(rect.DOAnchorPosY(160, popInSpeed).SetEase(easeOutType));
    }
    /// <summary>
    /// Display the HUD to the player.
    /// Before displaying, ensures that
    /// the key counter is correct
    /// </summary>
    public void displayHUD()
    {
        numberOfKeysLabel.text = progressManagerScript.totalKeysCollected.ToString();
        rect.DOAnchorPosY(0, popInSpeed).SetEase(easeInType);
    }

    /// <summary>
    /// Hides the HUD instantly.
    /// </summary>
    public void hideHUD()
    {
        rect.DOAnchorPosY(160, popInSpeed).SetEase(easeOutType);
    }
}
