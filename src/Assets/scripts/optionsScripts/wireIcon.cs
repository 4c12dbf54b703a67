using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update also runs in edit mode, so the sprite follows the line's power in the editor. myLine must
/// be assigned there too.
/// </summary>
[ExecuteAlways]
public class wireIcon : MonoBehaviour
{
    [SerializeField] private SpriteRenderer SR; //the sprite renderer we use
    [SerializeField] private Sprite onSprite;
    [SerializeField] private Sprite offSprite;
    [SerializeField] private linePower myLine; //check to see if our line is on

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (myLine.powerIsOn){SR.sprite = onSprite;}
        else {SR.sprite = offSprite;}
    }
}
