// Stand-in for the Joystick Pack's Joystick: its axes follow the host's pointer.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    Vector2 input;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    public void OnPointerDown(PointerEventData eventData) { OnDrag(eventData); }

    // The pointer against the joystick's position, kept within the unit circle.
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = eventData.position - (Vector2)transform.position;
        input = offset.magnitude > 1 ? offset.normalized : offset;
    }

    public void OnPointerUp(PointerEventData eventData) { input = Vector2.zero; }
}
