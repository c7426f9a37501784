/*
 * Declares an empty Draw entry point for grid light masks; calling it has no effect.
 */
using UnityEngine;

namespace SuperTilemapEditorSupport.Light.Mask
{
    using FunkyCode;
    using FunkyCode.Utilities;

    public class Grid
    {
        public static void Draw( Light2D light, LightTilemapCollider2D id )
        {
            
        }
    }
}
