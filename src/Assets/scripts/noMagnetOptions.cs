/*
 * Toggles a laser emitter and keeps the connector's startOn in step with it. _toggleOnOff flips
 * startOn, copies it to myConnector and turns the laser off or on to match.
 */
using UnityEngine;
using MyBox;

public class noMagnetOptions : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    public ConnectMe myConnector;

    [ReadOnly]
    [SerializeField]
    public bool startOn = true;

    [HideInInspector]
    [SerializeField]
    laserEmitter myLaser;

    public void _toggleOnOff()
    {
        if (startOn)
        {
            startOn = false;
            myConnector.startOn = false;
            myLaser.turnLaserOff();
        }
        else
        {
            startOn = true;
            myConnector.startOn = true;
            myLaser.turnLaserOn();
        }
    }
}
