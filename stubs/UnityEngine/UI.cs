// Stand-in for the Unity engine: UI widgets, audio, particles, camera, canvas and renderers as plain objects.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endsAt;
        // Plays for the clip's length in real time.
        public bool isPlaying => Time.realtimeSinceStartup < endsAt;
        public void Play() { endsAt = Time.realtimeSinceStartup + (clip == null ? 0 : clip.length); if (clip != null) Engine.Log("[audio] " + clip.name); }
    }

    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Material : Object { public Texture2D mainTexture; }
    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }
    public class MeshRenderer : Renderer { }
    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        // Pinhole projection onto a Screen.width x Screen.height screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return l.z == 0 ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : new Vector3(Screen.width / 2f + l.x * f / l.z, Screen.height / 2f + l.y * f / l.z, l.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
    public class Button : Selectable { }
    public class InputField : Selectable { public string text = ""; }
    public class Slider : Selectable { public float value; }
    public class ScrollRect : Behaviour { public float horizontalNormalizedPosition; }
}
