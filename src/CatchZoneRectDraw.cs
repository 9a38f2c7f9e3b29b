/*
 * At Awake, builds a rectangle from three marker transforms: pos[0] gives the corner, pos[1] gives
 * the width by x-distance and pos[2] gives the height by y-distance. The min and max fields copy
 * the rectangle's edges.
 */
using UnityEngine;

public class CatchZoneRectDraw : MonoBehaviour {
    public Transform[] pos;
    public Rect rect;
    public float xMin, xMax, yMin, yMax;

    void Awake()
    {
        rect.x = pos[0].position.x;
        rect.y = pos[0].position.y;
        rect.width = Mathf.Abs(pos[0].position.x - pos[1].position.x);
        rect.height = Mathf.Abs(pos[0].position.y - pos[2].position.y);
        xMin = rect.xMin;
        xMax = rect.xMax;
        yMin = rect.yMin;
        yMax = rect.yMax;
    }

    void OnGUI()
    {
    }
}
