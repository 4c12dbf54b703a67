/*
 * Stretches a wire sprite vertically between topPlug and theObject and colours it by power state.
 * Update resizes the sprite to the vertical gap every frame. powerOn and powerOff set the flag,
 * then recolour at once outside Play mode or tween the colour over 0.1 seconds during play.
 * OnValidate reapplies the colour when the flag is edited in the Inspector.
 */
using UnityEngine;
using DG.Tweening;

public class lineNoTile : MonoBehaviour
{
    [SerializeField]
    Transform topPlug;

    [SerializeField]
    Transform theObject;

    [SerializeField]
    SpriteRenderer lineSprite;

    public bool powerIsOn;

    [SerializeField]
    Color onColour;

    [SerializeField]
    Color offColour;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        linkLineVertical();
    }

    public void linkLineVertical()
    {
        var diff = theObject.position.y - topPlug.position.y;
        // Width stays 1 and height is the absolute gap. For example, a plug at y 5 and an object
        // at y 2 give a height of 3. The size only stretches the sprite in sliced or tiled draw
        // mode.
        lineSprite.size = new Vector2(1, Mathf.Abs(diff));
    }

    private void OnValidate()
    {
        if (powerIsOn)
        {
            lineSprite.color = onColour;
        }
        else
        {
            lineSprite.color = offColour;
        }
    }

    public void togglePower()
    {
        if (powerIsOn)
        {
            powerOff();
        }
        else
        {
            powerOn();
        }
    }


    public void powerOn()
    {
        powerIsOn = true;

        if (!Application.isPlaying)
        {
            lineSprite.color = onColour;
        }
        else
        {
            DOTween.To(() => lineSprite.color, x => lineSprite.color = x, onColour, 0.1f);
        }
    }

    public void powerOff()
    {
        powerIsOn = false;

        if (!Application.isPlaying)
        {
            lineSprite.color = offColour;
        }
        else
        {
            DOTween.To(() => lineSprite.color, x => lineSprite.color = x, offColour, 0.1f);
        }
    }
}
