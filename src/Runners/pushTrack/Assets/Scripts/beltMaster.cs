/*
 * Coordinates a conveyor belt. startMoving starts every track piece once, sets both cog animators'
 * "cogMulti" parameter and gives the SurfaceEffector2D its speed. flipDirection, which works only
 * after that, reverses the pieces, the surface speed and the cog speed together. beltFlipped is
 * toggled before the pieces flip, so each piece reads the new direction.
 */
using UnityEngine;
using DG.Tweening;

public class beltMaster : MonoBehaviour
{
    public beltScript[] trackPieces;
    [SerializeField] public float rotationSpeed;
    [SerializeField] public float moveSpeed;
    [SerializeField] public Transform position1;
    [SerializeField] public Transform position2;
    [SerializeField] float cogSpeed;
    public bool beltFlipped;
    [SerializeField] SurfaceEffector2D mySurface;
    [SerializeField] public float surfaceSpeed;
    [SerializeField] Animator leftCogAnim;
    [SerializeField] Animator rightCogAnim;
    bool movedOnce;

    private void Start()
    {
        // Negated once at Start, so an inspector value of 2 drives the cogs at -2 and returns to 2
        // after one flip.
        cogSpeed = -cogSpeed;
    }

    public void startMoving()
    {
        // movedOnce makes repeat calls do nothing.
        if (!movedOnce)
        {
            movedOnce = true;

            foreach (var item in trackPieces)
            {
                item.startMovement();
            }

            leftCogAnim.SetFloat("cogMulti",cogSpeed);
            rightCogAnim.SetFloat("cogMulti", cogSpeed);

            mySurface.speed = surfaceSpeed;
        }
    }

    public void flipDirection()
    {
        // A flip before the belt has started is ignored, so beltFlipped stays false until movement
        // begins.
        if (movedOnce)
        {
            beltFlipped = !beltFlipped;

            foreach (var item in trackPieces)
            {
                item.flipRotation();
            }

            surfaceSpeed = -surfaceSpeed;
            mySurface.speed = surfaceSpeed;

            cogSpeed = -cogSpeed;

            
            leftCogAnim.SetFloat("cogMulti", cogSpeed);
            rightCogAnim.SetFloat("cogMulti", cogSpeed);
        }
    }
}
