/*
 * Keeps an EdgeCollider2D on the line of a LineRenderer beam by copying the renderer's first two
 * positions into linePoints every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldenRay : MonoBehaviour
{
    private LineRenderer rend;
    private EdgeCollider2D col;

    public List<Vector2> linePoints = new List<Vector2>();

    private void Start()
    {
        rend = GetComponent<LineRenderer>();
        col = GetComponent<EdgeCollider2D>();
    }

    /// <summary>
    /// linePoints must already hold at least two entries, because assigning by index does not add
    /// them.
    /// </summary>
    void Update()
    {
        //Calculating current position in game for laser beam
        linePoints[0] = rend.GetPosition(0);
        linePoints[1] = rend.GetPosition(1);
        
        //Updating collider position
        col.SetPoints(linePoints);
    }
}
