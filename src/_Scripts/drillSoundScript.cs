using UnityEngine;

public class drillSoundScript : MonoBehaviour
{
    [SerializeField]
    movingBoxData moverSpeed;

    AudioSource drillSFX;

    [SerializeField]
    float multiplier = 1;

    float moveTotal;

    //----------

    // Start is called before the first frame update
    void Start()
    {
        drillSFX = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        // Sum of absolute components, not vector length, e.g. velocity (3, -4) gives 7 rather than
        // 5.
        moveTotal = Mathf.Abs(moverSpeed.calculatedVelocity.x) + Mathf.Abs(moverSpeed.calculatedVelocity.y);

        // For example 7 times a multiplier of 0.1 gives volume 0.7.
        drillSFX.volume = moveTotal * multiplier;
    }
}
