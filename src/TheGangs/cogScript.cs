using UnityEngine;

public class cogScript : MonoBehaviour
{
    [SerializeField] movingBoxData moverSpeed;
    [SerializeField] float multiplier = 1;

    Animator myAnim;
    float moveTotal;
    // Start is called before the first frame update
    void Start()
    {
        myAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Sums x and y, so opposite components cancel; a velocity of (2, -2) stops the cog.
        moveTotal = moverSpeed.calculatedVelocity.x + moverSpeed.calculatedVelocity.y;
        myAnim.SetFloat("cogMulti", moveTotal * multiplier);
    }
}
