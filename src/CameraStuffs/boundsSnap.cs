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
        int j = 0;
        Vector2[] point = polygon.GetPath(0);
        for (long i = 0; i < point.Length; i++)
        {
            j++;

            Vector2 posb = point[((int)i)];
            point[((int)i)] = new Vector2(Mathf.RoundToInt(posb.x), Mathf.RoundToInt(posb.y));
        }

        point[3] = new Vector2(point[0].x, point[2].y);
        point[1] = new Vector2(point[2].x, point[0].y);

        polygon.points = point;
        polygon.SetPath(0, point);
    }
    
}
