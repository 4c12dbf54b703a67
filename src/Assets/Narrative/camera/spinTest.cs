/*
 * Spins this transform for ever. A DOTween sequence driven on the fixed update step rotates the
 * object by rot over one second on each loop. Incremental looping adds another rot on top of the
 * last end angle every cycle, instead of jumping back to the start.
 */
using DG.Tweening;
using UnityEngine;

public class spinTest : MonoBehaviour
{
    private Sequence sequence;
    private Rigidbody2D myRB;
    public Vector3 rot;

    private void Awake()
    {
        
    }

    void Start()
    {
      

        sequence = DOTween.Sequence();

        sequence.SetUpdate(UpdateType.Fixed);


        sequence.Append(transform.DORotate(rot, 1f, RotateMode.FastBeyond360));

        // A loop count of -1 means the loops never end. Incremental looping makes each pass start
        // from the previous end rotation.
        sequence.SetLoops(-1, LoopType.Incremental);
    }

    void Update()
    {
        
    }
}
