/*
 * Declares Sprite and BumpedSprite mask entry points that take a light, a tilemap collider and a
 * material. Both have empty bodies, so calling them draws nothing.
 */
using UnityEngine;

namespace SuperTilemapEditorSupport.Light.Mask
{
    using FunkyCode;
    using FunkyCode.Utilities;
    using SpriteExtension;

    public class SpriteRenderer2D
    {
        public static void Sprite( Light2D light, LightTilemapCollider2D id, Material material )
        {
            
        }

        public static void BumpedSprite( Light2D light, LightTilemapCollider2D id, Material material )
        {
           
        }
    }
}
