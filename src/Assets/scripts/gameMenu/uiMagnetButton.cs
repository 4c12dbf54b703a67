using UnityEngine;
using UnityEngine.UI;

public class uiMagnetButton : MonoBehaviour
{
    [Header("Components To Fill")]
    [SerializeField] private Image magnetButtonSprite; //the sprite on the magnet
    [SerializeField] private optionsManagement optionsScript; //the options script prefab
    [SerializeField] private Color offColour; //what colour to make it when off
    [SerializeField] private GameObject inputOverlay;

    Color redColour;
    Color blueColour;

    [Header("Debug")]
    public bool magnetIsAwake; //are you actually holding a magnet or not?
    public GameObject currentMagnet; //the current magne we're holding
    MagnetState currentMagnetStateScript; //the current magnet's state script
    public MagnetState.States magnetState; //the magnet's sate

    // Start is called before the first frame update
    void Start()
    {
        magnetButtonSprite.color = offColour; //turn it off by default
        
        updateColours();
    }

    // Update is called once per frame
    void Update()
    {
        if (magnetIsAwake) //if it's actually awake, reflect the magnet's state
        {
            if (currentMagnetStateScript.currentState == MagnetState.States.Blue) { magnetButtonSprite.color = blueColour; }
            else { magnetButtonSprite.color = redColour; }
        }
    }

    //this gets called when setting or resetting colours
    public void updateColours()
    {
        redColour = optionsScript.ax_redMagnetColour; //update colours as needed
        blueColour = optionsScript.ax_blueMagnetColour; //update colours as needed
    }


    //this gets called when we pick up a magnet
    public void addMagnet(GameObject newMagnet)
    {
        magnetIsAwake = true; //we have a magnet now

        inputOverlay.SetActive(true);

        currentMagnet = newMagnet; //assign our new magnet
        currentMagnetStateScript = currentMagnet.GetComponent<MagnetState>(); //grab the state script so we are aware
    }

    //this gets called when we remove or lose a magnet
    public void loseMagnet()
    {
        updateColours(); //make sure our colours are up to date
        magnetButtonSprite.color = offColour;

        inputOverlay.SetActive(false);

        magnetIsAwake = false; //we're not holding a magnet anymore
        currentMagnet = null; //we don't have a magnet to assign
        currentMagnetStateScript = null; //we have no magnet to monitor
    }
}
