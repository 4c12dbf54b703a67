/*
 * Inspector button that rounds the first path of a polygon collider to whole units and squares it
 * into an axis-aligned rectangle.
 */
using UnityEngine;
using MyBox;

public class boundsSnap : MonoBehaviour
{
    public PolygonCollider2D polygon;

    void Start()
    {
        
    }
    void Update()
    {
        
    }

    [ButtonMethod(ButtonMethodDrawOrder.AfterInspector)]
    public void snapCameraBounds()
    {
        Vector2[] point = polygon.GetPath(0);
        for (int i = 0; i < point.Length; i++)
        {
            point[i] = new Vector2(Mathf.RoundToInt(point[i].x), Mathf.RoundToInt(point[i].y));
        }

        // Needs at least four points; corners 1 and 3 are rebuilt from corners 0 and 2, e.g. (0,0)
        // and (10,6) give (10,0) and (0,6).
        point[3] = new Vector2(point[0].x, point[2].y);
        point[1] = new Vector2(point[2].x, point[0].y);

        polygon.points = point;
        polygon.SetPath(0, point);
    }
    
}
