/*
 * Declares a serializable Unity event type whose listeners receive a Light2D argument.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LightSettings 
{
    [System.Serializable]
    public class LightEvent : UnityEvent<Light2D> {}
}
