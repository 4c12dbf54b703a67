/*
 * Whenever an inspector value changes, OnValidate picks a colour for the selected world and
 * applies it. It colours a SpriteRenderer if one is found, and otherwise colours the object's
 * Tilemap. Sprites and tilemaps use separate colour tables, and World.Three has the same colour in
 * both.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class decorationColour : MonoBehaviour
{
    [SerializeField]
    public World thisWorld;    

    [SerializeField]
    bool pickSpriteRenderer;

    [MyBox.ConditionalField(nameof(pickSpriteRenderer))]
    public SpriteRenderer SR;

    [HideInInspector]
    public Tilemap TR;

    //this script is used to alter the colours for tilemaps in each world

    private void OnValidate()
    {
        // Each current World value replaces this, so the transparent fallback is only kept for a
        // value outside the three branches.
        Color chosenColour = new Color32(255, 255, 255, 0); //transparent white

        // When pickSpriteRenderer is off, SR is re-read from this object on every validation,
        // replacing any inspector value; a null result sends control to the tilemap branch.
        if (pickSpriteRenderer == false)
        {
            SR = this.GetComponent<SpriteRenderer>();
        }

        if (SR != null)
        {
            //altering sprite renderer colours
            if (thisWorld == World.One)
            {
                chosenColour = new Color32(73, 222, 255, 255);
            }
            else if (thisWorld == World.Two)
            {
                chosenColour = new Color32(238, 85, 0, 255);
            }
            else if (thisWorld == World.Three)
            {
                chosenColour = new Color32(134, 143, 255, 255);
            }

            SR.color = chosenColour;
        }

        else
        {
            //altering tilemap colours
            if (thisWorld == World.One)
            {
                chosenColour = new Color32(80, 203, 231, 255);
            }
            else if (thisWorld == World.Two)
            {
                chosenColour = new Color32(193, 88, 76, 255);
            }
            else if (thisWorld == World.Three)
            {
                chosenColour = new Color32(134, 143, 255, 255);
            }

            // TR is hidden in the inspector and fetched here each time, so the object needs a
            // Tilemap whenever no sprite renderer was found.
            TR = this.GetComponent<Tilemap>();
            TR.color = chosenColour;
        }


    }

    /// <summary>
    /// Unity serializes enum fields by their integer value, so changing the order of these members
    /// would change the world already saved on existing objects.
    /// </summary>
    public enum World
    {
        One,
        Two,
        Three
    }

}
