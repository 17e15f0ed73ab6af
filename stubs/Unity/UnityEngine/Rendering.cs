// Stand-in for Unity's rendering components: Camera (projection between world and the 1280 x 720 screen),
// Renderer/SpriteRenderer (state only: nothing is drawn), Animator (keeps the state it was told to play; no clips run),
// AudioSource (plays in time only: no sound), ParticleSystem (plays in time only: no particles), TextMesh, Gizmos and
// RectTransformUtility. (TextAnchor and TextGenerator are in UnityEngine.UI/TextGenerator.cs, beside UI.Text.)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] bool m_Orthographic = true;   // the game is 2D: its cameras are orthographic
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_Aspect;              // 0: from the screen
        [SerializeField] Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        /// <summary>The first enabled camera tagged "MainCamera" in the active scene objects, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.AllObjects)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Camera cam in go.GetComponents<Camera>())
                    {
                        if (!cam.enabled) continue;
                        if (go.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                }
                return first;
            }
        }

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float aspect { get => m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }
        public void ResetAspect() { m_Aspect = 0f; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // Half the visible height at a distance in front of the camera.
        float HalfHeight(float depth) => m_Orthographic ? m_OrthographicSize : depth * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Screen pixels (z = distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z), hw = hh * aspect;
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * hw, (position.y / pixelHeight * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point to screen pixels; z is its distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            if (hh == 0f || hw == 0f) return new Vector3(float.NaN, float.NaN, local.z);
            return new Vector3((local.x / hw + 1f) * 0.5f * pixelWidth, (local.y / hh + 1f) * 0.5f * pixelHeight, local.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] string m_SortingLayerName = "Default";
        [SerializeField] int m_SortingOrder;
        Material m_SharedMaterial, m_Material;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value ?? "Default"; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        public Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; m_Material = null; } }

        /// <summary>This renderer's own material: on first use a copy of the shared one (or a new blank one).</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    m_SharedMaterial = m_Material;
                }
                return m_Material;
            }
            set { m_Material = value; m_SharedMaterial = value; }
        }

        /// <summary>World-space bounds of what is drawn (a point at the transform for a plain renderer).</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 c = local.center, e = local.extents;
                var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        internal virtual Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX, m_FlipY;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
        public bool flipY { get => m_FlipY; set => m_FlipY = value; }

        internal override Bounds LocalBounds()
        {
            if (m_Sprite == null) return base.LocalBounds();
            Bounds b = m_Sprite.bounds;
            Vector3 c = b.center;
            if (m_FlipX) c.x = -c.x;
            if (m_FlipY) c.y = -c.y;
            return new Bounds(c, b.size);
        }
    }

    /// <summary>Keeps the state and parameters it is given; there are no animation clips to run.</summary>
    public sealed class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        string m_State;

        public float speed { get => m_Speed; set => m_Speed = value; }

        public void Play(string stateName) => Play(stateName, -1);
        public void Play(string stateName, int layer) { m_State = stateName; }

        /// <summary>Back to the default state.</summary>
        public void Rebind() { m_State = null; }

        internal string CurrentState => m_State;
    }

    /// <summary>Plays in time (clip length / pitch) without making a sound.</summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop, m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        float m_StartTime, m_OneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (Time.time < m_OneShotEnd) return true;
                if (!m_Playing || m_Clip == null) return false;
                return m_Loop || Time.time - m_StartTime < m_Clip.length / Math.Max(Math.Abs(m_Pitch), 0.0001f);
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            m_Playing = m_Clip != null;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + clip.length / Math.Max(Math.Abs(m_Pitch), 0.0001f));
        }
    }

    /// <summary>Plays in time (duration + start lifetime, or until stopped when looping) without drawing particles.</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] float m_Duration = 5f;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] bool m_Loop = true;
        bool m_Playing;
        float m_StartTime;

        public float startSize { get => m_StartSize; set => m_StartSize = value; }
        public float startLifetime { get => m_StartLifetime; set => m_StartLifetime = value; }
        public float duration => m_Duration;
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public bool isPlaying => m_Playing && gameObject.activeInHierarchy && (m_Loop || Time.time - m_StartTime < m_Duration + m_StartLifetime);
        public bool isStopped => !isPlaying;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.m_Playing = true;
                ps.m_StartTime = Time.time;
            }
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) ps.m_Playing = false;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;

        public string text { get => m_Text; set => m_Text = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    /// <summary>Gizmos are drawn only in the Unity editor's scene view; in a player (like here) the calls do nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Screen and RectTransform conversions; a null camera means a screen-space overlay canvas (world = pixels).</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            RectangleContainsScreenPoint(rect, screenPoint, null);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
    }
}
