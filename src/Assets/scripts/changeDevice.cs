using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Toggles the player between Split Screen,
/// Keyboard-only or Controller-only
/// </summary>
public class changeDevice : MonoBehaviour
{
    private PlayerInput pi;

    private void Start()
    {
        pi = this.GetComponent<PlayerInput>(); //store player input
    }

    private void Update()
    {
        
    }
}
