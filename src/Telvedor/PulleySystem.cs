/*
 * Draws a chain in editor and play mode from the left mover to the left pulley and, unless
 * onlyUseLeft is set, on to the right pulley and down to the right mover.
 */
using UnityEngine;

[ExecuteAlways]
public class PulleySystem : MonoBehaviour
{
    [SerializeField] bool onlyUseLeft;
    [SerializeField] Transform rightPulley;
    [SerializeField] Transform leftPulley;

    [SerializeField] Transform rightMover;
    [SerializeField] Transform leftMover;

    [SerializeField] LineRenderer theChain;
    void Start()
    {
        theChain.startWidth = 1;
        theChain.endWidth = 1;
    }
    void Update()
    {
        theChain.SetPosition(0, leftMover.position);
        theChain.SetPosition(1, leftPulley.position);
        // When onlyUseLeft is set, positions 2 and 3 keep their previous values.
        if (!onlyUseLeft)
        {
            theChain.SetPosition(2, rightPulley.position);
            theChain.SetPosition(3, rightMover.position);
        }
    }
}
