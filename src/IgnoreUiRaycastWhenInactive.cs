/*
 * Lets UI raycasts hit this element only while its GameObject is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IgnoreUiRaycastWhenInactive : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return gameObject.activeInHierarchy;
    }
}
