/*
 * Switches a push wall between magnetic and non-magnetic modes. Each mode sets the magnet objects'
 * active state, enables one of the two polygon colliders, and sets objPushWall.nonMagnetic. That
 * flag decides whether pushes rotate the wall and whether finishing a spin toggles its panels.
 */
using UnityEngine;

public class pushWallManager : MonoBehaviour
{
    [SerializeField] public bool isMagnetic;
    [SerializeField] public GameObject topMagnet;
    [SerializeField] public GameObject sideMagnet;

    [SerializeField] public objPushWall myWallScript;

    [SerializeField] public PolygonCollider2D magneticColider;
    [SerializeField] public PolygonCollider2D nonMagneticColider;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    [ContextMenu("Toggle")]
    private void toggle()
    {
        toggleMagnetic();
    }
    /// <summary>
    /// Each branch sets all four pieces together, so the flag, the magnets and the colliders stay
    /// in step.
    /// </summary>
    public void toggleMagnetic()
    {
        if (isMagnetic)
        {
            becomeNonMagnetic();
        }
        else
        {
            becomeMagnetic();
        }
        

    }

    private void becomeMagnetic()
    {
        isMagnetic = true;
        topMagnet.SetActive(true);
        sideMagnet.SetActive(true);
        magneticColider.enabled = true;
        nonMagneticColider.enabled = false;
        // The wall script's flag is always the inverse of isMagnetic.
        myWallScript.nonMagnetic = false;
    }

    private void becomeNonMagnetic()
    {
        isMagnetic = false;
        topMagnet.SetActive(false);
        sideMagnet.SetActive(false);
        magneticColider.enabled = false;
        nonMagneticColider.enabled = true;
        myWallScript.nonMagnetic = true;
    }

}
