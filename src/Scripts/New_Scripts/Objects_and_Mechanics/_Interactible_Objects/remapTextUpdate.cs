using UnityEngine;
using UnityEngine.UI;

public class remapTextUpdate : MonoBehaviour
{
    [SerializeField] private Text myTextBox;
    [SerializeField] private optionsManagement optionsScript;

    [SerializeField] private string stringOne;
    [SerializeField] private string stringTwo;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame so the label follows a control type change made while it is shown.
        if (optionsScript.ax_ControlTypeToggle)
        {
            myTextBox.text = stringTwo;
        }
        else
        {
            myTextBox.text = stringOne;
        }
    }
    void OnEnable()
    {

    }
}
