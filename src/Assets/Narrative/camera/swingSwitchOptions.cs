using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Exposes the switch's on and off transitions as inspector events, which the hinged switch script
/// invokes.
/// </summary>
public class swingSwitchOptions : MonoBehaviour
{
    [Header("Events")]
    [SerializeField] private UnityEvent onSwitchFlippedOn = new UnityEvent();
    [SerializeField] private UnityEvent onSwitchFlippedOff = new UnityEvent();
 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

       public void switchFlippedOn()
    {
        onSwitchFlippedOn?.Invoke();

    }
       public void switchFlippedOff()
    {
        onSwitchFlippedOff?.Invoke();
    }
}
