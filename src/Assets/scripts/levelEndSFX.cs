/*
 * Plays a suction sound once for each object entering from layers 6, 10, 12 or 13, then disables
 * that object's whole root hierarchy half a second later. playedAudio records handled objects, so
 * repeated entries during the delay neither replay the sound nor schedule another disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class levelEndSFX : MonoBehaviour
{
    [SerializeField]
    AudioSource suctionSFX;
    public List<GameObject> playedAudio;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 10 | collision.gameObject.layer == 6 | collision.gameObject.layer == 12 | collision.gameObject.layer == 13)
        {
            if (!playedAudio.Contains(collision.gameObject))
            {
                playedAudio.Add(collision.gameObject);
                suctionSFX.Play();
                StartCoroutine(kill(collision.gameObject));
            }
        }
    }

    IEnumerator kill(GameObject toKill)
    {
        yield return new WaitForSeconds(0.5f);
        // Disables the top of the hierarchy, so a child collider takes its whole root object with
        // it.
        toKill.transform.root.gameObject.SetActive(false);
    }

}
