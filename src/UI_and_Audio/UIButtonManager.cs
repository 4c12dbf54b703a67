/*
 * Drives the HUD strip that shows the reset and magnet controls. displayButtons and hideButtons
 * slide it in and out by tweening its anchored y. updateIcons reads the current bindings of the
 * two input actions to pick controller sprites and keyboard key art. swapControlType refreshes
 * those icons and shows the keyboard overlays only for keyboard input.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class UIButtonManager : MonoBehaviour
{
    [Header("HUD Holder")]
    [SerializeField] RectTransform rect;
    [SerializeField] float popInSpeed;
    [SerializeField] Ease easeInType;
    [SerializeField] Ease easeOutType;

    [Header("The Actions")]
    public List<InputActionReference> Buttons;
    [SerializeField] string buttonMapReset;
    [SerializeField] string buttonMapMagnet;

    [Header("Controller")]
    [SerializeField] Image resetButton; 
    [SerializeField] Image magnetButton;

    [Header("Keyboard")]
    [SerializeField] GameObject resetKeyboardOverlay;
    [SerializeField] GameObject magnetKeyboardOverlay;
    [SerializeField] Text resetKey;
    [SerializeField] Text magnetKey;
    bool isKeyboard;
    [SerializeField] Image resetButtonKey;
    [SerializeField] Image magnetButtonKey;

    [Header("Scripts")]
    [SerializeField] uiButtonFinder buttonFinderScript;
    uiMagnetButton magnetButtonScript;

    void Start()
    {
        magnetButtonScript = GetComponentInChildren<uiMagnetButton>();
        updateIcons();
        // The overlays start visible, matching the keyboard case of swapControlType.
        resetKeyboardOverlay.SetActive(true);
        magnetKeyboardOverlay.SetActive(true);
    }

    public void displayButtons()
    {
        rect.DOAnchorPosY(0, popInSpeed).SetEase(easeInType);
    }

    public void hideButtons()
    {
        // The hidden position is an anchored y of 170; the shown position is 0.
        rect.DOAnchorPosY(170, popInSpeed).SetEase(easeOutType);
    }

    public void flushButtons()
    {
        magnetButtonScript.loseMagnet();
    }

    public void swapControlType(bool usingKeyboard)
    {
        updateIcons();
        if (usingKeyboard)
        {
            resetKeyboardOverlay.SetActive(true);
            magnetKeyboardOverlay.SetActive(true);
        }
        else
        {
            resetKeyboardOverlay.SetActive(false);
            magnetKeyboardOverlay.SetActive(false);
        }
    }

    public void updateIcons()
    {
        // These serialized strings are overwritten on every call with the display string of each
        // whole action.
        buttonMapReset =  Buttons[0].action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
        buttonMapMagnet = Buttons[1].action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);

        resetButton.sprite = buttonFinderScript.getControllerIcon(buttonMapReset);
        magnetButton.sprite = buttonFinderScript.getControllerIcon(buttonMapMagnet);

        // Binding index 1 is taken as the keyboard binding, so each action needs at least two
        // bindings.
        string resetKeyName = Buttons[0].action.bindings[1].ToDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
        string magnetKeyName = Buttons[1].action.bindings[1].ToDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);

        Debug.Log(magnetKeyName);
        Debug.Log(magnetKeyName.Length);

        // A one-character name such as "E" is printed on a blank key sprite; a longer name such as
        // "Space" is looked up as its own icon, and the text is cleared.
        if (resetKeyName.Length == 1)
        {
            resetButtonKey.sprite = buttonFinderScript.getControllerIcon("empty");
            resetKey.text = resetKeyName;
        }
        else
        {
            resetButtonKey.sprite = buttonFinderScript.getControllerIcon(resetKeyName);
            resetKey.text = "";
        }

        if (magnetKeyName.Length == 1)
        {
            Debug.Log("Writing on the key");
            magnetButtonKey.sprite = buttonFinderScript.getControllerIcon("empty");
            magnetKey.text = magnetKeyName;
        }
        else
        {
            Debug.Log("Off to find an image");
            magnetButtonKey.sprite = buttonFinderScript.getControllerIcon(magnetKeyName);
            magnetKey.text = "";
        }
    }
}
