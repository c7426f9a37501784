/*
 * Extends the lighting tilemap collider base with per-tilemap choices for how shadows and masks
 * are generated, plus an eventsInit flag. Shadows default to Grid and masks default to Sprite;
 * each choice also offers None.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

using FunkyCode;
using FunkyCode.Rendering;
using FunkyCode.Utilities;

namespace SuperTilemapEditorSupport
{
    public class TilemapCollider : LightTilemapCollider.Base
    {
        public enum ShadowType
        {
            None,
            Grid,
            TileCollider,
            Collider
        }

        public enum MaskType
        {
            None,
            Grid,
            Sprite,
            BumpedSprite
        }

        public bool eventsInit = false;

        public ShadowType shadowTypeSTE = ShadowType.Grid;
        public MaskType maskTypeSTE = MaskType.Sprite;
    }
}
