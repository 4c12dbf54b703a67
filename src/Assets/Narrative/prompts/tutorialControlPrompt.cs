/*
 * Shows the controller icon for whatever is currently bound to an input action. Start finds a
 * uiButtonFinder under the object tagged "Manager", if one exists. Every frame, the action's
 * binding display string goes through that finder to choose this object's sprite.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class tutorialControlPrompt : MonoBehaviour
{
   private uiButtonFinder buttonFinder;
    public InputActionReference actionToUse;
    SpriteRenderer mySR;
    // Start is called before the first frame update
    void Start()
    {
     GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        // Without a manager, buttonFinder stays null and Update leaves the sprite as it is.
        if (manager != null)
        {
        buttonFinder = manager.GetComponentInChildren<uiButtonFinder>();

        }
mySR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        // The binding string is read every frame, so the icon follows rebinds and device changes.
        string currentButton = actionToUse.action.GetBindingDisplayString(InputBinding.DisplayStringOptions.DontIncludeInteractions);
        if (buttonFinder != null) mySR.sprite = buttonFinder.getControllerIcon(currentButton);
    }


}
