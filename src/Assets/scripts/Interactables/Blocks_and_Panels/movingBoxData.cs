/*
 * Exposes the moving object's velocity each physics step, or a constant rightward speed when
 * autoMove is set.
 */
using DG.Tweening;
using MyBox;
using UnityEngine;

public class movingBoxData : MonoBehaviour
{
    [SerializeField] GameObject objectThatMoves;
    Vector2 lastPosition;
    public Vector2 calculatedVelocity;

    [SerializeField] bool autoMove;
    [SerializeField] public float autoMoveSpeed = 0.1f;

    private void Start()
    {
        if (autoMove == false) lastPosition = objectThatMoves.transform.position; //no false jump on the first step
    }

    private void FixedUpdate()
    {
        if (autoMove == false)
        {
            // Time.deltaTime here is the fixed step, so moving 0.1 units in a 0.02 s step gives 5
            // units/s.
            calculatedVelocity = (new Vector2(objectThatMoves.transform.position.x, objectThatMoves.transform.position.y) - lastPosition) / Time.deltaTime;
            lastPosition = objectThatMoves.transform.position;
        }
        else
        {
            calculatedVelocity = new Vector2(autoMoveSpeed, 0);
        }
    }
}
