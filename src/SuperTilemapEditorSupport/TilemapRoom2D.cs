/*
 * Room variant of the lighting tilemap base. Its Initialize override is empty and does not call
 * the base Initialize.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

using FunkyCode;
using FunkyCode.Rendering;
using FunkyCode.Utilities;

namespace SuperTilemapEditorSupport
{
    public class TilemapRoom2D : LightTilemapCollider.Base
    {
        public override void Initialize()
        {
        
        }
    }
}
