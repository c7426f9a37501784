/*
 * Caches each sprite's physics outlines as normalized polygons plus a mesh, with one PhysicsShape
 * per sprite. PhysicsShapeManager keeps a static Sprite-to-shape dictionary. RequesCustomShape and
 * RequestCustomShapeAccess return the cached entry, build one when none exists, and rebuild any
 * entry whose shape is null or whose sprite has lost its texture. A PhysicsShape does no work
 * until asked: Get reads the sprite's physics shapes on its first call, and GetMesh triangulates
 * the first polygon. Because GetMesh reads the polygons list that Get creates, Get must run first.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

namespace SpriteExtension
{
    using FunkyCode.Utilities;
    using FunkyCode.Rendering;

    [Serializable()]
    public class PhysicsShape
    {
        /// <summary>
        /// Generation runs only while polygons is null. Later calls return the same list, even if
        /// SetSprite has since changed the sprite.
        /// </summary>
        public List<Polygon2> Get()
        {
            if(polygons == null)
            {
                Generate();
            }

            return polygons;
        }

        private List<Polygon2> polygons = null;

        private void Generate()
        {
            polygons = new List<Polygon2>();

            // A sprite with no physics shapes produces an empty list, and GetMesh then builds no
            // mesh.
            int physicsShapeCount = sprite.GetPhysicsShapeCount();

            for (int i = 0; i < physicsShapeCount; i++)
            {
                // Each shape gets its own list, which GetPhysicsShape fills with that shape's
                // outline points before they are copied into a Polygon2.
                List<Vector2> physicsShape = new List<Vector2>();

                sprite.GetPhysicsShape(i, physicsShape);

                Polygon2 polygon = new Polygon2(physicsShape.ToArray());

                polygon.Normalize();

                polygons.Add(polygon);
            }
            
        }

        private MeshObject shapeMeshObject = null;

        private Sprite sprite = null;

        public void SetSprite(Sprite newSprite)
        {
            sprite = newSprite;
        }

        public Sprite GetSprite()
        {
            return sprite;
        }

        public MeshObject GetMesh()
        {
            // Only the first polygon becomes the mesh, and the result is cached, so a sprite with
            // several shapes gets a mesh of shape 0 alone.
            if(shapeMeshObject == null && polygons.Count > 0)
            {
                shapeMeshObject = MeshObject.Get(polygons[0].CreateMesh(Vector2.zero, Vector2.zero, PolygonTriangulator2.Triangulation.Advanced));
            }

            return shapeMeshObject;
        }
    }

    public static class PhysicsShapeManager
    {
        /// <summary>
        /// Keys are sprite objects, so two different sprites that share a texture get separate
        /// entries.
        /// </summary>
        public static Dictionary<Sprite, PhysicsShape> dictionary = new Dictionary<Sprite, PhysicsShape>();

        public static void Clear()
        {
            // Assigns a new dictionary instead of clearing the old one, which drops every cached
            // shape.
            dictionary = new Dictionary<Sprite, PhysicsShape>();
        }

        public static PhysicsShape RequesCustomShape( Sprite originalSprite )
        {
            // A null sprite returns null before any dictionary lookup.
            if(originalSprite == null) 
            {
                return null;
            }

            PhysicsShape physicsShape = null;

            if(dictionary.TryGetValue(originalSprite, out physicsShape))
            {
                // A stale entry, with a null shape or a sprite without a texture, is rebuilt
                // through RequestCustomShapeAccess, which repeats this check before replacing the
                // entry.
                if(physicsShape == null || physicsShape.GetSprite().texture == null)
                {
                     physicsShape = RequestCustomShapeAccess(originalSprite);
                }

                return physicsShape;
            }

            physicsShape = RequestCustomShapeAccess(originalSprite);

            return physicsShape;
        }

        public static PhysicsShape RequestCustomShapeAccess( Sprite originalSprite )
        {
            PhysicsShape physicsShape = null;

            if(dictionary.TryGetValue(originalSprite, out physicsShape))
            {
                if(physicsShape == null || physicsShape.GetSprite().texture == null)
                {
                    // The entry is removed first because Dictionary.Add throws when the key is
                    // already present.
                    dictionary.Remove(originalSprite);

                    // AddShape returns null when the sprite's texture is null, so the dictionary
                    // can store null, and the next request tries again.
                    physicsShape = AddShape(originalSprite);

                    dictionary.Add(originalSprite, physicsShape);
                }

                return physicsShape;
            }

            physicsShape = AddShape(originalSprite);

            dictionary.Add(originalSprite, physicsShape);

            return physicsShape;
        }

        private static PhysicsShape AddShape( Sprite sprite )
        {
            if(sprite == null || sprite.texture == null)
            {
                return null;
            }

            PhysicsShape physicsShape = new PhysicsShape();

            physicsShape.SetSprite(sprite);

            return physicsShape;
        }
    }
}
