using UnityEngine;

/// <summary>
/// Shows and hides the popup while an object on layer 10 is inside this trigger.
/// </summary>
public class tutorialZone : MonoBehaviour
{
    tutorialPopup tutorialScript;
    public int thisTutorial; //what tutorial will this zone show?
    bool testLevel;

    void Start()
    {
        //if we are in the main level, contact the ui popup and set up shop.
        GameObject popupController = GameObject.FindGameObjectWithTag("Manager");
        // Without a "Manager" tagged object, every show and hide call does nothing.
        if (popupController != null) 
        {
            tutorialScript = popupController.GetComponentInChildren<tutorialPopup>();
        }

        else { testLevel = true; } //other we must be in a test level, so don't bother with this stuff
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision) 
    {if (collision.gameObject.layer == 10 && !testLevel) { showTutorial(); }}

    void OnTriggerExit2D(Collider2D collision) 
    {if (collision.gameObject.layer == 10 && !testLevel) { hideTutorial(); }}

    public void showTutorial()
    {if (!testLevel) { tutorialScript.displayButtons(thisTutorial); }} //show the correct tutorial

    public void hideTutorial()
    {if (!testLevel) { tutorialScript.hideButtons(); }}
}
