using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class tutorialTextScript : MonoBehaviour
{
    public int tutorialToShow;
    public bool shouldShow;
    public List<InputActionReference> Buttons; //pass in an InputActionReference
    public List<string> TextPrompts;

    Text myTextBox;

    void Start()
    {
        myTextBox = gameObject.GetComponent<Text>(); //grab the text box

        InputControlPath.ToHumanReadableString(Buttons[0].action.bindings[0].effectivePath, InputControlPath.HumanReadableStringOptions.OmitDevice); //get name of the button for display
    }

    // Update is called once per frame
    void Update()
    {
        if (shouldShow)
        {
            // The display string is passed through ToHumanReadableString again.
            var buttonMap = InputControlPath.ToHumanReadableString(Buttons[tutorialToShow].action.GetBindingDisplayString(UnityEngine.InputSystem.InputBinding.DisplayStringOptions.DontIncludeInteractions)); //get name of the button for display

            // TextPrompts is indexed like Buttons, so the two lists must stay aligned.
            myTextBox.text = buttonMap + TextPrompts[tutorialToShow];
        }
        else
        {
            // Cleared every frame while hidden.
            myTextBox.text = null;
        }
    }
}
