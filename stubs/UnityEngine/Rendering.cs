// Stand-in for Unity's rendering, animation and audio types: they hold state only (no window, no sound out).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Bilinear }

    public class Texture2D : Object
    {
        /// <summary>
        /// Named by its size here, while Unity gives a new Texture2D an empty name.
        /// </summary>
        public Texture2D(int width, int height) { name = width + "x" + height; }
    }

    public class Sprite : Object
    {
        readonly Vector2[][] shapes;

        /// <summary>Host: a blank sprite, with the physics shapes that the host gives it.</summary>
        public Sprite(string name, Texture2D texture, params Vector2[][] physicsShapes)
        {
            this.name = name;
            this.texture = texture;
            shapes = physicsShapes;
        }

        public Texture2D texture { get; }
        public int GetPhysicsShapeCount() { return shapes.Length; }
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            physicsShape.Clear();
            physicsShape.AddRange(shapes[shapeIdx]);
            return shapes[shapeIdx].Length;
        }
    }

    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Holds exactly two positions and has no positionCount, unlike Unity's LineRenderer, whose
        /// position count can be changed.
        /// </summary>
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here, while Unity's Animator warns about parameters its controller
        /// does not define.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v; }
        // A trigger stays set until the host reads it as a bool parameter.
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class AudioClip : Object
    {
        /// <summary>Host: a silent clip.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing plays here, so isPlaying stays true until Stop whatever loop says; in Unity, a
        /// clip that does not loop ends and isPlaying turns false.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed;

        /// <summary>Host: a mixer with these exposed parameters.</summary>
        public AudioMixer(params string[] exposedParameters)
        {
            exposed = exposedParameters.ToDictionary(p => p, p => 0f);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToList()) l(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in listeners.ToList()) l(arg0, arg1); }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component { }
}
