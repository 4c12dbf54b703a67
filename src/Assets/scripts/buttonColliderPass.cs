/*
 * Forwards every trigger entry on this collider to the parent rockerButton's buttonPressed with
 * the entering object, without filtering.
 */
using UnityEngine;

public class buttonColliderPass : MonoBehaviour
{
    rockerButton buttonParent;

    private void Start()
    {
        buttonParent = GetComponentInParent<rockerButton>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Hit");

        buttonParent.buttonPressed(collision.gameObject);
    }
}
