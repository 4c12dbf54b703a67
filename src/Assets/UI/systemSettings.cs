using UnityEngine;
using UnityEngine.UI;

public class systemSettings : MonoBehaviour
{
    Text buttonLabel;
    private bool currentlyWindowed = true;
    // Start is called before the first frame update
    void Start()
    {
        buttonLabel = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

   /// <summary>
   /// The label names the mode the next click switches to. Screen.fullScreen is toggled from its
   /// own current value.
   /// </summary>
   public void fullScreen()
   {
       if(currentlyWindowed)
       {
           currentlyWindowed = false;
           buttonLabel.text = "Windowed";
       } else
       {
           currentlyWindowed = true;
           buttonLabel.text = "Full Screen";
       }
       
       Screen.fullScreen = !Screen.fullScreen;
   }
}
