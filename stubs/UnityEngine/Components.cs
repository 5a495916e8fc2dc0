// Stand-in for the Unity engine's camera, animator, audio, renderers, particles, UI, events and attributes:
// each keeps its state for the host's `show`; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float fieldOfView = 60;
        public Color backgroundColor;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float TanHalf => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The screen size is fixed at 1920 by 1080 with a 16:9 aspect ratio, while Unity uses
            // the real screen size.
            var local = new Vector3((p.x / 1920 * 2 - 1) * TanHalf * 16 / 9, (p.y / 1080 * 2 - 1) * TanHalf, 1);
            return new Ray { origin = transform.position, direction = (transform.rotation * local).normalized };
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * 16 / 9) + 1) / 2, (local.y / (local.z * TanHalf) + 1) / 2, local.z);
        }

        public override string Describe() => $"fieldOfView {fieldOfView:0.#} background {backgroundColor}";
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Component
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private string _state = "Idle";

        public static int StringToHash(string name)
        {
            // string.GetHashCode can change between .NET runs, unlike Unity's hash, which is
            // stable.
            var hash = name.GetHashCode();
            Names[hash] = name;
            return hash;
        }

        public void SetBool(int id, bool value) => _bools[id] = value;

        /// <summary>
        /// The state switches at once to the trigger's name. In Unity, a trigger is a parameter
        /// that the state machine's transitions act on.
        /// </summary>
        public void SetTrigger(string name) => _state = name;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = _state };

        public override string Describe() => "animator " + _state + string.Concat(_bools.Select(b => $" {Names[b.Key]}={b.Value}"));
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        private float _volume = 1;
        public float pitch = 1;
        public AudioClip clip;
        public bool isPlaying;

        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public override string Describe() => $"audio playing {isPlaying} volume {volume:0.##}";
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;

        public override string Describe() => "material " + material?.name;
    }

    public class SkinnedMeshRenderer : Component
    {
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        public override string Describe() => "shadows " + shadowCastingMode;
    }

    public class SpriteRenderer : Component
    {
        public override string Describe() => "sprite shown " + enabled;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        internal Color color = Color.black;

        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor { set => system.color = value; }
        }

        public MainModule main => new MainModule { system = this };

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public override string Describe() => $"particles playing {isPlaying} colour {color}";
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Only two points are held, and an index above 1 throws; Unity's LineRenderer holds
        /// positionCount points.
        /// </summary>
        private readonly Vector3[] _points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => _points[index] = position;

        public override string Describe() => $"line {_points[0]} -> {_points[1]}";
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// The body is empty, whereas Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.black;

        public override string Describe() => $"text \"{text}\" alpha {color.a:0.##}";
    }

    public class Image : Component
    {
        public Color color = Color.white;

        public override string Describe() => $"colour {color}";
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) => _listeners.Add(call);

        public void Invoke() => _listeners.ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
