/*
 * Drives two movingBox doors as a pair: OnValidate copies the shared speed and ease into both
 * whenever the inspector changes, and toggleDoors sends both to their other target together.
 */
using UnityEngine;

public class Doors : MonoBehaviour
{
    [SerializeField] movingBox topDoor;
    [SerializeField] movingBox bottomDoor;

    [SerializeField] float speedToMove;
    [SerializeField] DG.Tweening.Ease easeType;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnValidate()
    {
        topDoor.speedToMove = speedToMove;
        topDoor.easeType = easeType;
        bottomDoor.speedToMove = speedToMove;
        bottomDoor.easeType = easeType;
    }
    public void toggleDoors()
    {
        topDoor._moveToOtherTarget();
        bottomDoor._moveToOtherTarget();
    }
}
