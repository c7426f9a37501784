/*
 * Declares an empty DrawTiles entry point for night rooms; calling it with any camera or material
 * has no effect.
 */
using UnityEngine;

namespace SuperTilemapEditorSupport.Night
{
    using FunkyCode;
    using FunkyCode.Utilities;

    public class Room
    {
        public static void DrawTiles( Camera camera, LightTilemapRoom2D id, Material materia )
        {
            
        }
    }
}
