/*
 * On start, replaces the assigned blockFunctions with the one found on this object or a parent.
 */
using UnityEngine;

public class blockPulley : MonoBehaviour
{
    public bool onHorizontal;
    public bool onVertical;

    [SerializeField] blockFunctions myBlockFunctions;
    void Start()
    {
        myBlockFunctions = GetComponentInParent<blockFunctions>();
    }

   
}
