// Stand-in for the Smart Lighting 2D asset (FunkyCode): the types that the game's lighting files name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Empty here: the asset's light component carries settings and casts light, and this stub does
/// neither.
/// </summary>
public class Light2D : MonoBehaviour { }

namespace FunkyCode
{
    public class LightTilemapCollider
    {
        public class Base
        {
            public virtual void Initialize() { }
        }
    }

    public class LightTilemapCollider2D : MonoBehaviour { }

    public class LightTilemapRoom2D : MonoBehaviour { }
}

namespace FunkyCode.Utilities
{
    public class PolygonTriangulator2
    {
        public enum Triangulation { Advanced }
    }

    public class Polygon2
    {
        public Vector2[] points;

        public Polygon2(Vector2[] pointsList) { points = (Vector2[])pointsList.Clone(); }

        static float SignedArea(IList<Vector2> p)
        {
            float area = 0;
            for (int i = 0; i < p.Count; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % p.Count];
                area += a.x * b.y - b.x * a.y;
            }
            return area / 2;
        }

        /// <summary>Makes the winding counter-clockwise.</summary>
        public void Normalize()
        {
            if (SignedArea(points) < 0) System.Array.Reverse(points);
        }

        /// <summary>A mesh of the points and their ear-clipped triangles; the stand-in keeps no UVs, so scale and uvOffset go unused.</summary>
        public Mesh CreateMesh(Vector2 scale, Vector2 uvOffset, PolygonTriangulator2.Triangulation triangulation)
        {
            var ccw = points.ToList();
            var order = Enumerable.Range(0, ccw.Count).ToList();
            if (SignedArea(ccw) < 0) order.Reverse();
            var triangles = new List<int>();
            int guard = order.Count * order.Count;
            while (order.Count > 3 && guard-- > 0)
            {
                for (int i = 0; i < order.Count; i++)
                {
                    int prev = order[(i + order.Count - 1) % order.Count], cur = order[i], next = order[(i + 1) % order.Count];
                    if (!IsEar(ccw, order, prev, cur, next)) continue;
                    triangles.AddRange(new[] { prev, cur, next });
                    order.RemoveAt(i);
                    break;
                }
            }
            if (order.Count == 3) triangles.AddRange(order);
            return new Mesh { vertices = ccw.Select(p => (Vector3)p).ToArray(), triangles = triangles.ToArray() };
        }

        static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

        static bool IsEar(List<Vector2> p, List<int> order, int prev, int cur, int next)
        {
            if (Cross(p[prev], p[cur], p[next]) <= 0) return false;
            foreach (int k in order)
            {
                if (k == prev || k == cur || k == next) continue;
                if (Cross(p[prev], p[cur], p[k]) >= 0 && Cross(p[cur], p[next], p[k]) >= 0 && Cross(p[next], p[prev], p[k]) >= 0) return false;
            }
            return true;
        }
    }
}

namespace FunkyCode.Rendering
{
    public class MeshObject
    {
        public Mesh mesh;

        public static MeshObject Get(Mesh meshOrigin) { return meshOrigin == null ? null : new MeshObject { mesh = meshOrigin }; }
    }
}
