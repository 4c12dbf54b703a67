using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using DG.Tweening;

/// <summary>
/// Slides the panel in to y -400 and out to -550 with DOTween. It shows the icon and text for
/// tutorialToShow.
/// </summary>
public class tutorialPopup : MonoBehaviour
{
[Header("HUD Holder")]
    [SerializeField] private RectTransform rect;
    [SerializeField] private float popInSpeed;
    [SerializeField] private DG.Tweening.Ease easeInType;
    [SerializeField] private DG.Tweening.Ease easeOutType;

    [Header("The Action")]
    public List<InputActionReference> Buttons; //pass in an InputActionReference
    public int tutorialToShow;

    [Header("Buttons")]
    [SerializeField] private GameObject keyboardOverlay; //the keyboard overlay we turn off sometimes
    [SerializeField] private Text keyText; //the text that shows what the key is
    [SerializeField] private Image keyImage;
    [SerializeField] private Image controllerImage;

    [Header("Text")]
    public string buttonMap;
    public List<string> tutorialStrings;
    [SerializeField] private TextMeshProUGUI tutorialText;//the actual text

    [Header("Scripts")]
    [SerializeField] private uiButtonFinder buttonFinderScript;
    
    void Start()
    {
        keyboardOverlay.SetActive(true);
    }

    //update the display text's icon to show the correct icon for the current control scheme
    public void updateIcons()
    {
        //get a name for the button
        buttonMap = Buttons[tutorialToShow].action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions); //get name of the button for display
        // Index 1 is read as the keyboard binding, so every action in Buttons needs at least two
        // bindings.
        string keyboardButtonMap = Buttons[tutorialToShow].action.bindings[1].ToDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions); //get name of the button for display

        //update the controller button icon
        controllerImage.sprite = buttonFinderScript.getControllerIcon(buttonMap);


        //update the keyboard display
        if (keyboardButtonMap.Length == 1)
        {
            // A one-character key name is shown as text over the blank icon. Longer names are
            // looked up as an icon with no text.
            keyImage.sprite = buttonFinderScript.getControllerIcon("empty");
            keyText.text = keyboardButtonMap;
        }
        else
        {
            keyImage.sprite = buttonFinderScript.getControllerIcon(keyboardButtonMap);
            keyText.text = "";
        }
    }

    public void updateText()
    {
        // tutorialStrings and Buttons share the same index, so the two lists must stay aligned.
        tutorialText.text = tutorialStrings[tutorialToShow]; //the actual text
    }

    //update the keyboard overlay to be on or off
    public void swapControlType(bool usingKeyboard)
    {
        // The icons are refreshed on every control scheme change, even while the panel is hidden.
        updateIcons();
        
        if (usingKeyboard) {keyboardOverlay.SetActive(true);}
        else {keyboardOverlay.SetActive(false);}
    }

    //display the correct buttons
    public void displayButtons(int toShow)
    {
        // Set before the updates below, which both read it.
        tutorialToShow = toShow;
        updateIcons();
        updateText();

        rect.DOAnchorPosY(-400f, popInSpeed).SetEase(easeInType);
    }

    //stop displaying buttons
    public void hideButtons()
    {
        rect.DOAnchorPosY(-550f, popInSpeed).SetEase(easeOutType);
    }
}
