/*
 * Shows a door's key requirement as two digit sprites and turns its panel on once
 * progressManager's total keys reach keysRequired. The check runs at Start, and every frame as
 * well when openOnUpdate is set.
 */
using UnityEngine;
using MyBox;

public class nextHubDoor : MonoBehaviour
{
    [SerializeField] Sprite[] numberSprites;
    [SerializeField] SpriteRenderer firstNumber;
    [SerializeField] SpriteRenderer secondNumber;
    [SerializeField] PanelFunctions myPanel;
    [SerializeField] int keysRequired;
    [SerializeField] bool openOnUpdate;
    progressManager progressScript;

    // Start is called before the first frame update
    void Start()
    {
        progressScript = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<progressManager>();
        updateDoor();
    }    

    /// <summary>
    /// This method only turns the panel on; nothing here turns it off again.
    /// </summary>
    void updateDoor()
    {
        if (progressScript)
        {
            if (progressScript.totalKeysCollected >= keysRequired)
            {
                myPanel._turnPanelOn();
            }   
        }

        // Values below 10 get a leading zero sprite, e.g. 7 shows "0" and "7".
        if (keysRequired < 10)
        {
            firstNumber.sprite = numberSprites[0];

            int numberToApply = int.Parse(keysRequired.ToString()[0].ToString());
            secondNumber.sprite = numberSprites[numberToApply];
        }    
        else
        {
            // Two or more digits show the first two, e.g. 15 shows "1" and "5". numberSprites is
            // indexed by digit, so it needs entries 0 to 9.
            int numberToApply = int.Parse(keysRequired.ToString()[0].ToString());
            firstNumber.sprite = numberSprites[numberToApply];

            numberToApply = int.Parse(keysRequired.ToString()[1].ToString());
            secondNumber.sprite = numberSprites[numberToApply];
        }    
    }    

    // Update is called once per frame
    void Update()
    {
        if(openOnUpdate)
        {
            updateDoor();
        }    
    }
}
