/*
 * Switches a lamp between two states by keeping a flag, the renderer's sprite and a separate light
 * object in step; toggleLight picks on or off from the flag.
 */
using UnityEngine;

public class ObjectLight : MonoBehaviour
{
    private SpriteRenderer mySR;
    public Sprite lightOn;
    public Sprite lightOff;

    public GameObject myLight;

    public bool lightIsOn;

    // Start is called before the first frame update
    void Start()
    {
        // Must run before any turn call, since both turn methods write through mySR.
        mySR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void toggleLight()
    {
        if(lightIsOn == true)
        {
            turnLightOff();
        }
        else
        {
            turnLightOn();
        }
    }

    public void turnLightOn()
    {
        lightIsOn = true;
        mySR.sprite = lightOn;
        myLight.SetActive(true);
    }

    public void turnLightOff()
    {
        lightIsOn = false;
        mySR.sprite = lightOff;
        myLight.SetActive(false);
    }
}
