/*
 * Creates a darker copy of a tilemap behind the original as a drop shadow, only when an object
 * tagged "Manager" exists. The copy is parented here and its physics components are removed so it
 * does not collide. It is moved 0.8 down, tinted with shadowColour, and given sorting order -1.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class tilemapShadows : MonoBehaviour
{
    [SerializeField] GameObject tileMapToClone;
    [SerializeField] Color shadowColour;
    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Manager") != null)
        {
        GameObject TilemapShadow = Instantiate(tileMapToClone);
TilemapShadow.name = "Tilemap Shadow";
        TilemapShadow.transform.parent = gameObject.transform;
        // Destroy takes effect at the end of the frame. The copy is a collision-free visual once
        // this frame ends.
        Destroy(TilemapShadow.GetComponent<TilemapCollider2D>());
        Destroy(TilemapShadow.GetComponent<CompositeCollider2D>());
        Destroy(TilemapShadow.GetComponent<Rigidbody2D>());

        // The position is set after parenting, so the -0.8 offset is measured from this object.
        TilemapShadow.transform.localPosition = new Vector3(0,-0.8f,0);
        TilemapShadow.GetComponent<TilemapRenderer>().GetComponent<Tilemap>().color = shadowColour;
       // Order -1 draws the shadow beneath renderers on the same sorting layer with a higher
       // order.
       TilemapShadow.GetComponent<TilemapRenderer>().sortingOrder = -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
         
    }
}
