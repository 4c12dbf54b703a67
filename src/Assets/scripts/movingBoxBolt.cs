/*
 * Drives the bolt and thread animation speeds from the box's horizontal velocity every frame,
 * scaled by boltMulti and threadMulti. With the defaults, a velocity of 2 gives a bolt speed of 2
 * and a thread speed of 0.4.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class movingBoxBolt : MonoBehaviour
{
    [SerializeField]
    movingBoxData myData;


    [SerializeField]
    Animator myAnim;

    [SerializeField]
    Animator threadAnim;

    [SerializeField]
    public float boltSpeed;

    [SerializeField]
    float boltMulti = 1f;

    [SerializeField]
    float threadMulti = 0.2f;



    void Update()
    {
        boltSpeed = myData.calculatedVelocity.x;

        myAnim.SetFloat("boltSpeed", boltSpeed * boltMulti);
        threadAnim.SetFloat("threadSpeed", boltSpeed * threadMulti);
    }
}
