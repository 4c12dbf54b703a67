using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sits on every object a switch drives.
/// Turns the object on or off, the other way round when it starts on.
/// </summary>
public class ConnectMe : MonoBehaviour
{
    [Tooltip("The object starts on, so switches turn it off")] public bool startOn;

    [Header("Events")]
    [SerializeField] UnityEvent onTurnOn = new UnityEvent();
    [SerializeField] UnityEvent onTurnOff = new UnityEvent();

    public void toggleObjectOn()
    {
        if (startOn) onTurnOff.Invoke();
        else onTurnOn.Invoke();
    }

    public void toggleObjectOff()
    {
        if (startOn) onTurnOn.Invoke();
        else onTurnOff.Invoke();
    }

    public void forceStartOn()
    {
        startOn = true;
    }

    public void forceStartOff()
    {
        startOn = false;
    }
}
