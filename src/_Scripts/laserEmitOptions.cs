/*
 * Editor-side controls for a laser emitter. Changing the direction indices rotates the emitter and
 * its stand, and the public methods pass on/off requests to laserEmitter. Only the toggle also
 * records the new state in laserIsOn and in the ConnectMe start state. A context-menu command
 * switches the mirror emitter between two rotations.
 */
using UnityEngine;
using MyBox;

public class laserEmitOptions : MonoBehaviour
{
    [Header("State")]
    [ReadOnly]
    [SerializeField]
    public bool laserIsOn;

    [Header("Direction")]
    [SerializeField]
    [Range(0, 3)]
    int emitterDirection;
    [SerializeField]
    [Range(0, 3)]
    int standDirection;


    [Header("Mirror Settings")]
    [SerializeField]
    bool thisIsAMirror = true;

    [SerializeField]
    Transform mirrorEmitter;

    /// <summary>
    /// Indexed by the 0–3 direction values, so it needs at least four entries; e.g.
    /// emitterDirection 2 uses directions[2] as the z angle.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    float[] directions;

    [HideInInspector]
    [SerializeField]
    Transform stand;

    [SerializeField]
    laserEmitter myEmitter; //myEmitter script

    [SerializeField]
    ConnectMe myConnect;

    //----------

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnValidate()
    {
        transform.eulerAngles = new Vector3(0, 0, directions[emitterDirection]);
        stand.transform.eulerAngles = new Vector3(0, 0, directions[standDirection]);
    }

    public void _toggleLaser()
    {
        if (laserIsOn == true)
        {
            laserIsOn = false;
            // Keeps the connection's start state in step with the toggled state.
            myConnect.startOn = false;

            myEmitter.turnLaserOff();
        }

        else
        {
            laserIsOn = true;
            myConnect.startOn = true;

            myEmitter.turnLaserOn();
        }
    }

    /// <summary>
    /// Unlike _toggleLaser, this and _turnLaserOff leave laserIsOn and myConnect.startOn as they
    /// are.
    /// </summary>
    public void _turnLaserOn()
    {
        myEmitter.turnLaserOn();
    }

    public void _turnLaserOff()
    {
        myEmitter.turnLaserOff();
    }


    [ContextMenu("Flip Mirror")]
    void flipMirror()
    {
        // localRotation.x is the quaternion's x component, not an Euler angle; it is 0 for the
        // identity rotation and non-zero after the flip to (-180, 0, -90), so repeated calls
        // alternate.
        if (mirrorEmitter.localRotation.x == 0)
        {
            mirrorEmitter.localRotation = Quaternion.Euler(-180, 0, -90);
        }
        else
        {
            mirrorEmitter.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

}
