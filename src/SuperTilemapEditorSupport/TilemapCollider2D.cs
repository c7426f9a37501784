/*
 * A serializable, concrete TilemapCollider that adds no members of its own.
 */
using UnityEngine;

namespace SuperTilemapEditorSupport
{
    [System.Serializable()]
    public class TilemapCollider2D : TilemapCollider { }
}
