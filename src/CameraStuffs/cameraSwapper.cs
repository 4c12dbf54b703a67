/*
 * When the player enters this trigger, both virtual cameras get their configured priorities, so
 * Cinemachine moves to whichever is now higher, and the boxOfNoReturn object is activated.
 */
using UnityEngine;
using Cinemachine;

public class cameraSwapper : MonoBehaviour
{
    
    [SerializeField] CinemachineVirtualCamera cameraOne;
    [SerializeField] int oneTargetPriority;

    [SerializeField] CinemachineVirtualCamera cameraTwo;
    [SerializeField] int twoTargetPriorty;

    [SerializeField] GameObject boxOfNoReturn;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            cameraOne.Priority = oneTargetPriority;
            cameraTwo.Priority = twoTargetPriorty;


            boxOfNoReturn.SetActive(true);
           
        }
    }
}
