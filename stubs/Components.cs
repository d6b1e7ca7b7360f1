// Stand-ins for the game engine's components (UnityEngine, UnityEngine.UI) and its inspector attributes.
// They keep the state that the scripts set and read. There is no renderer, no audio mixer and no physics
// here: a sound's Play writes "sound: <object name>" to standard output, as the speakers' stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        Material instance;
        // Each renderer has a material instance of its own.
        public Material material => instance ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class CanvasGroup : Behaviour
    {
        float opacity = 1f;
        public float alpha { get => opacity; set => opacity = Math.Clamp(value, 0f, 1f); }
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The camera tagged MainCamera.
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;
        public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
        public float pitch = 1f;
        public void Play() => Console.WriteLine("sound: " + gameObject.name);
    }

    public class ParticleSystem : Component
    {
        public class MainModule
        {
            public float duration = 5f;
        }

        public MainModule main { get; } = new MainModule();

        // The particles are the renderer's to draw, and there is none here.
        public void Play() { }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class MeshCollider : Collider { }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    // What the physics engine hands to OnCollisionEnter; the scripts read nothing of it.
    public class Collision { }

    // The inspector attributes only mark fields for the editor, which is not here.
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
