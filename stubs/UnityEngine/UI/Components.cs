// Plain stand-in for the Unity engine (UnityEngine): Animator, ParticleSystem, AudioSource, Camera, renderers…: holders; nothing is drawn, played or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name, float normalizedTime) { _name = name; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public bool IsName(string name) { return _name != null && _name == name; }
    }

    public class AnimationEvent
    {
        public AnimatorStateInfo animatorStateInfo { get; set; }
    }

    public abstract class StateMachineBehaviour : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        string _state;
        float _time;

        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return isActiveAndEnabled; } }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!float.IsNegativeInfinity(normalizedTime)) _time = normalizedTime;
            else if (stateName != _state) _time = 0f;
            _state = stateName;
        }

        /// <summary>
        /// The state's time changes only through Play or Rebind and never advances; in Unity
        /// normalizedTime grows as the state plays.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state, _time); }
        public void Rebind() { _params.Clear(); _state = null; _time = 0f; }
        public void SetBool(string name, bool value) { _params[name] = value; }
        public bool GetBool(string name) { return _params.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { _params[name] = value; }
        public int GetInteger(string name) { return _params.TryGetValue(name, out var v) && v is int i ? i : 0; }
    }

    // Plays from the start (playOnAwake) and loops until stopped, as a new Unity particle system does.
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { constantMax = constant }; }
        }

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get { return _ps._duration; } }
            public MinMaxCurve startLifetime { get { return _ps._startLifetime; } }
            public float simulationSpeed { get { return _ps._simulationSpeed; } set { _ps._simulationSpeed = value; } }
        }

        float _duration = 5f, _simulationSpeed = 1f;
        MinMaxCurve _startLifetime = 5f;
        bool _playing = true;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }
        public void Play() { _playing = true; }
        public void Stop() { _playing = false; }
        /// <summary>
        /// Emits nothing; Unity spawns count particles at once.
        /// </summary>
        public void Emit(int count) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool _playing, _paused;
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return _playing && !_paused; } }
        public void Play() { _playing = clip != null && isActiveAndEnabled; _paused = false; }
        public void Stop() { _playing = false; _paused = false; }
        public void Pause() { _paused = true; }
        public void UnPause() { _paused = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            // Falls back to the first enabled camera; Unity gives null when no enabled camera is
            // tagged MainCamera.
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Orthographic, looking along +z: the screen centre is the camera's position.
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                               p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f,
                               (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Hands back the very material that was set; Unity's getter returns a copy made for this
        /// renderer.
        /// </summary>
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }
}
