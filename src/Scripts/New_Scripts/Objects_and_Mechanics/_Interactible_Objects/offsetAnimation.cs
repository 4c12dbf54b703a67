using UnityEngine;

public class offsetAnimation : MonoBehaviour
{
    private Animator myAnim;
    // Start is called before the first frame update

    private void Start()
    {
        myAnim = GetComponent<Animator>();
        int stateHash = myAnim.GetCurrentAnimatorStateInfo(0).shortNameHash;
        // Restarts the current layer-0 state at a random normalized time so copies of the object
        // don't animate in step.
        myAnim.Play(stateHash, 0, Random.Range(0f, 1f));
    }

}
