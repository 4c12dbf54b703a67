/*
 * Drives one rebinding button in the options menu for a single binding slot of an input action.
 * StartRebinding disables the player's actions, shows a listening state and starts an interactive
 * rebind limited to gamepad or keyboard paths and filtered by a list of excluded controls;
 * completing and cancelling both end in returnFromRebind, which refreshes the display, disposes
 * the operation and has Update re-enable input some frames later. updateButton shows the current
 * binding as an icon for the gamepad slot and as text for the others, and runs every frame except
 * while a rebind is listening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using MyBox;
using Character;

public class rebindControl : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private uiTabScript tabScript;
    [SerializeField] private PlayerInput pi;
    [SerializeField] private uiButtonFinder buttonFinder;
    [SerializeField] private Text buttonLabel;

    [Header("This Action")]
    [SerializeField] public InputActionReference actionToBind;

    [SerializeField] private InputActionAsset actions;

    [SerializeField] private Button button;

    [SerializeField] private ControlType controllerType;
    /// <summary>
    /// Overwritten in Start from controllerType (Gamepad 0, Keyboard 1, KeyboardLeft 3,
    /// KeyboardRight 4), so the inspector value is not what gets used.
    /// </summary>
    [Tooltip("0 for Gamepad, 1 for Keyboard")]public int bindingIndex;
    
    InputActionRebindingExtensions.RebindingOperation rebindingOperation;

    /// <summary>
    /// Cleared for the length of a rebind so Update's per-frame refresh doesn't replace the
    /// listening icon or text.
    /// </summary>
    private bool updateControlIcons = true;

    [Header("Events")]

    [SerializeField] public UnityEvent onRemapStart = new UnityEvent();

    [SerializeField] public UnityEvent onRemapFinish = new UnityEvent();
    
    private enum ControlType
    {
        Gamepad,
        Keyboard,
        KeyboardLeft,
        KeyboardRight
    }

    

    public enum inputs
    {
        Start,
        Select,
        System,
        LeftStick,
        RightStick,
        DPad,
        Escape,
        LMB,
        RMB,
        MMB
    }

    [Header("Unacceptable Inputs")]
    [HideInInspector] public List<string> unacceptableInputsStrings;
    public inputs[] unacceptableInputs;

    const string RebindsKey = "rebinds";

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < unacceptableInputs.Length;i++)
        {
            unacceptableInputsStrings.Add(ToPathString(unacceptableInputs[i]));
        }

        if(controllerType == ControlType.Gamepad)
        {
            bindingIndex = 0;
        }
        else if(controllerType == ControlType.Keyboard)
        {
            bindingIndex = 1;
        }
        else if(controllerType == ControlType.KeyboardLeft)
        {
            bindingIndex = 3;
        }
        else if(controllerType == ControlType.KeyboardRight)
        {
            bindingIndex = 4;
        }
        
        updateButton();
    }

    private bool startTimer;
    float timer;

    // Update is called once per frame
    void Update()
    {
        if(updateControlIcons == true)
        {
            updateButton();
        }

        if(startTimer)
        {
            // Counts Update calls, not seconds: actions come back on the 21st frame after the
            // rebind ends.
            timer++;
            if(timer > 20)
            {
                pi.actions.Enable();
                timer = 0;
                startTimer = false;
            }
        }
        
    }

    public void StartRebinding()
    {
        // Fetched fresh on each rebind rather than relying on the serialized reference.
        pi = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerInput>();
        //ensures other inputs cannot be pressed while remapping
        pi.actions.Disable();
        //Start up Rebinding Call
        updateControlIcons = false;

        onRemapStart?.Invoke();

        if(bindingIndex == 0)
        {
            button.image.sprite = buttonFinder.getControllerIcon("listening");
        }
        else
        {
            buttonLabel.text = "Listening...";
        }

        button.interactable = false;
        rebindingOperation = actionToBind.action.PerformInteractiveRebinding(bindingIndex);
        // Only slot 0 is limited to gamepad controls; every other slot, including 3 and 4, is
        // limited to keyboard paths.
        if(bindingIndex == 0)
        {
            //gamepad
            rebindingOperation = rebindingOperation.WithControlsExcluding("Mouse");
            
            rebindingOperation = rebindingOperation.WithControlsHavingToMatchPath("<Gamepad>");
        }
        else
        {
            rebindingOperation = rebindingOperation.WithControlsHavingToMatchPath("<Keyboard>");
        }
        
        foreach(string path in unacceptableInputsStrings)
        {
            rebindingOperation = rebindingOperation.WithControlsExcluding(path);
        }
        // The cancel key follows the scheme the player is using, not the slot: a keyboard slot
        // rebound while on a gamepad cancels with start.
        if(pi.currentControlScheme == "Gamepad")
        {
            rebindingOperation = rebindingOperation.WithCancelingThrough("<Gamepad>/start").OnCancel(operation => RebindCancelled());
        }
        else
        {
            rebindingOperation = rebindingOperation.WithCancelingThrough("<Keyboard>/escape").OnCancel(operation => RebindCancelled());
        }
         
             
        // After a control matches, the operation waits a further 0.1 seconds for another candidate
        // before completing.
        rebindingOperation = rebindingOperation.OnMatchWaitForAnother(.1f).OnComplete(operation => RebindComplete());
        
        rebindingOperation.Start();

        
    }

    private void RebindComplete()
    {
        returnFromRebind();
    }

    public void resetRebinding()
    {
        actionToBind.action.RemoveBindingOverride(bindingIndex);
        updateButton();
    }

    private void RebindCancelled()
    {
        returnFromRebind();
    }

    private void returnFromRebind()
    {
        onRemapFinish?.Invoke();
        updateButton();
        button.interactable = true;

        // Actions stay disabled here and are re-enabled by Update's frame count.
        startTimer = true;
        
        // Each StartRebinding creates a fresh operation, so the finished one is disposed here.
        rebindingOperation.Dispose();

        updateControlIcons = true;

        // Puts menu selection back on this button after its interactable state returns.
        tabScript.setFirstElement(button.gameObject);
    }

    public string ToPathString(inputs paths)
    {
        switch(paths)
        {
            case inputs.Start:
                return "<Gamepad>/start";
            case inputs.Select:
                return "<Gamepad>/select";
            case inputs.System:
                return "<Gamepad>/systemButton";
            case inputs.LeftStick:
                return "<Gamepad>/leftStick";
            case inputs.RightStick:
                return "<Gamepad>/rightStick";
            case inputs.DPad:
                return "<Gamepad>/dPad";
            
            case inputs.Escape:
                return "<Keyboard>/escape";
            
            case inputs.LMB:
                return "<Mouse>/leftButton";
            case inputs.RMB:
                return "<Mouse>/rightButton";
            case inputs.MMB:
                return "<Mouse>/middleButton";

            default:
                // Not reached for any defined inputs value, since every member has a case.
                return null;
        }
        
    }

    //ControllerIcons
    public void updateButton()
    {
        
        // Slot 0 is shown as a controller icon looked up by display name; other slots are shown as
        // text.
        if(bindingIndex == 0)
        {
            pi = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PlayerInput>();
            string bindingName = null;
            
            // While the gamepad scheme is active the action's overall display string is used;
            // otherwise slot 0's own binding is read.
            if(pi.currentControlScheme == "Gamepad")
            {
                bindingName = actionToBind.action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
            }
            else
            {
                bindingName = actionToBind.action.bindings[bindingIndex].ToDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
            }
            
            button.image.sprite = buttonFinder.getControllerIcon(bindingName);
        }
        else
        {
            buttonLabel.text = actionToBind.action.bindings[bindingIndex].ToDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
        }
    }
}
