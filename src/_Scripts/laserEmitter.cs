using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class laserEmitter : MonoBehaviour
{
    [Header("States")]
    public bool laserIsOn = true;

    [Header("Mirror")]
    public bool thisIsAMirror;
    public bool mirrorHitWithLaser;
    bool mirrorHitWithLaserCheck;

    [SerializeField]
    Transform detectionPoint;
    [SerializeField]
    float mirrorRayRadius = 0.2f;
    [SerializeField]
    GameObject redOverlay;
    [SerializeField]
    Vector2 mirrorRayOffset;

    [Header("Layer Masks")]
    [SerializeField]
    LayerMask canBlockLaser;
    [SerializeField]
    LayerMask laserLayer;

    [Header("Components")]
    [SerializeField]
    ParticleSystem emitParticlesSys;

    [SerializeField]
    Transform hitParticles;

    [SerializeField]
    ParticleSystem hitParticlesSys;

    [SerializeField]
    Light2D laserLight;

    [SerializeField]
    AudioSource laserSFX;

    LineRenderer myLaserLine;

    EdgeCollider2D myLaserCollider;

    [Header("Positions")]
    public Vector3[] positionsWorld = new Vector3[2];
    /// <summary>
    /// Index 0 is the beam start, index 1 the hit point.
    /// </summary>
    public Vector2[] positionsLocal = new Vector2[2];

    //----------

    void Start()
    {
        getComp();

        // When off at start, particles stay stopped until turnLaserOn.
        if (laserIsOn == true)
        {
            emitParticlesSys.Play();
            hitParticlesSys.Play();
        }
    }

    void getComp()
    {
        //Gets components
        myLaserLine = GetComponentInChildren<LineRenderer>();
        myLaserCollider = GetComponentInChildren<EdgeCollider2D>();
    }

    public void turnLaserOff()
    {
        // Guarded by the current state, so repeated calls do nothing and audio is not restarted.
        if (laserIsOn == true)
        {
            // Outside play mode, Start has not run, so the line and collider are fetched here and
            // particles are left alone.
            if (Application.isPlaying == true)
            {
                //Stops the particles from emitting
                emitParticlesSys.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                hitParticlesSys.Stop(false, ParticleSystemStopBehavior.StopEmitting);
            }
            else
            {
                getComp();
            }

            laserIsOn = false;
            //Turns off the collider
            myLaserCollider.enabled = false;
            //turns off the laser 
            myLaserLine.enabled = false;
            //turns the laser light off
            laserLight.enabled = false;
            //stops the audio
            laserSFX.Stop();

            // On a mirror, the red overlay follows the laser state.
            if (thisIsAMirror == true)
            {
                redOverlay.SetActive(false);
            }

        }
    }

    public void turnLaserOn()
    {
        if (laserIsOn == false)
        {
            if (Application.isPlaying == true)
            {
                //Starts the particles again
                emitParticlesSys.Play();
                hitParticlesSys.Play();
            }
            else
            {
                getComp();
            }

            laserIsOn = true;
            //Turns on the collider
            myLaserCollider.enabled = true;
            //Enables the laser again
            myLaserLine.enabled = true;
            //turns on the laser light
            laserLight.enabled = true;
            //plays the audio
            laserSFX.Play();

            if (thisIsAMirror == true)
            {
                redOverlay.SetActive(true);
            }
        }

    }

    void Update()
    {
        //------------------ Shooting the laser if it's not null
        if (laserIsOn == true)
        {
            //1. Setting laser start position
            Vector3 startPos = transform.position;

            //2. Shooting Ray to the right of laser
            Vector2 rayDirection = transform.right;
            // When nothing in canBlockLaser is hit, rayHit.point is the zero vector, so the beam
            // ends at the world origin.
            RaycastHit2D rayHit = Physics2D.Raycast(startPos, rayDirection, Mathf.Infinity, canBlockLaser);

            //3. Set the start and laser positions using ray points
            positionsWorld[0] = startPos;
            positionsWorld[1] = rayHit.point;

            //4. setting the local positions for the collider
            positionsLocal[0] = transform.InverseTransformPoint(positionsWorld[0]);
            // Edge collider points are local, so both world ends are converted through this
            // transform.
            positionsLocal[1] = transform.InverseTransformPoint(positionsWorld[1]);

            //5. firing the laser
            myLaserLine.SetPositions(positionsWorld);

            //6.set the edge collider points, this moves the edge collider
            myLaserCollider.points = positionsLocal;

            //7. set the hit particle's position
            hitParticles.position = rayHit.point;
        }

        //-----------
        if (thisIsAMirror == true)
        {
            // A zero-distance CircleCast acts as an overlap test at detectionPoint against
            // laserLayer.
            mirrorHitWithLaser = Physics2D.CircleCast(detectionPoint.position, mirrorRayRadius, Vector2.zero, 0f, laserLayer);

            // Switches only on a change, so a manual on or off call holds until the beam contact
            // changes again.
            if (mirrorHitWithLaser != mirrorHitWithLaserCheck)
            {
                if (mirrorHitWithLaser == true)
                {
                    turnLaserOn();
                }

                else
                {
                    turnLaserOff();
                }

                mirrorHitWithLaserCheck = mirrorHitWithLaser;
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (thisIsAMirror == true)
        {
            if (mirrorHitWithLaser == true)
            {
                Gizmos.color = Color.red;
            }

            else
            {
                Gizmos.color = Color.green;
            }
        }

        if (laserIsOn == true)
        {
            // A lit laser overrides the mirror colour; this also rewrites positionsWorld during
            // gizmo drawing.
            Gizmos.color = Color.red;

            //1. Setting laser start position
            Vector3 startPos = transform.position;

            //2. Shooting Ray to the right of laser
            Vector2 rayDirection = transform.right;
            RaycastHit2D rayHit = Physics2D.Raycast(startPos, rayDirection, Mathf.Infinity, canBlockLaser);

            //3. Set the start and laser positions using ray points
            positionsWorld[0] = startPos;
            positionsWorld[1] = rayHit.point;

            Gizmos.DrawLine(transform.position, rayHit.point);
        }
    }
}
