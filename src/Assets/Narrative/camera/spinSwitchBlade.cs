using UnityEngine;

public class spinSwitchBlade : MonoBehaviour
{
[SerializeField]private int bladeID;
private spinSwitch mySwitch;
    // Start is called before the first frame update
    void Start()
    {
        mySwitch = GetComponentInParent<spinSwitch>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D (Collision2D collision)
    {
        // Every collision sends bladeID to the parent switch, which picks the spin direction from
        // it and drops hits during a flip.
        mySwitch.flipBlade(bladeID, collision.relativeVelocity.magnitude);
    }
    
    void OnCollisionExit2D (Collision2D collision)
    {
    }
    
 
    void OnTriggerEnter2D(Collider2D collision)
    {
      
    }
}
