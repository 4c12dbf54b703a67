using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Entering sets the shared text script's index. Leaving any zone hides the text, even if a
/// different zone set it.
/// </summary>
public class zoneManager : MonoBehaviour
{
    [SerializeField] private tutorialTextScript textScript;
    [SerializeField] private int tutorialNumber;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision) 
    {
        if (collision.gameObject.layer == 10) 
        {
            textScript.shouldShow = true;
            textScript.tutorialToShow = tutorialNumber;
        }
    }

    void OnTriggerExit2D(Collider2D collision) 
    {
        if (collision.gameObject.layer == 10) { textScript.shouldShow = false; }
    }
}
