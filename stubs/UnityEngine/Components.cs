// Stand-in for the Unity engine: rendering, physics, camera, sound and animation components that hold their values and simulate nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[Math.Max(0, width * height)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : Color.clear; }
		public void Apply() { }
	}
	public class Sprite : Object
	{
		public Rect rect { get; set; }
		public Bounds bounds { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isVisible { get { return true; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
		/// <summary>The world area this collider stands on, for the few point queries the scripts make.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize)); } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public bool OverlapPoint(Vector2 point) { var b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get; set; }
		public Vector2 offset { get { return center; } set { center = value; } }
		public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)Vector3.Scale(transform.lossyScale, center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 center { get; set; }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, radius * 2f, 1f); } }
	}

	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool fixedAngle { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		/// <summary>Holds the force: the velocity changes by force/mass, as one impulse would.</summary>
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { if (!isKinematic && mass > 0f) velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f); }
		public void Sleep() { velocity = Vector2.zero; }
		public void WakeUp() { }
		public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}
	public struct JointMotor2D { public float motorSpeed { get; set; } public float maxMotorTorque { get; set; } }
	public enum JointLimitState2D { Inactive, LowerLimit, UpperLimit, EqualLimits }
	public class SliderJoint2D : Joint2D { public bool useMotor { get; set; } public JointMotor2D motor { get; set; } public JointLimitState2D limitState { get; set; } }

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Vector2 relativeVelocity { get; set; }
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0) return i;
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Layers.Count ? s_Layers[layer] : ""; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector2 point { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		/// <summary>Finds the live 2D collider that stands at the ray's origin, if any.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, -1); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var c = OverlapPoint(origin, layerMask);
			return new RaycastHit2D { collider = c, point = origin };
		}
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, -1); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D c in Engine.AllComponents(typeof(Collider2D), false))
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) return c;
			return null;
		}
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera")) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }

		// orthographic mapping: the camera's position is the view's centre, orthographicSize half its height
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position; float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position; float h = orthographicSize * 2f, w = h * aspect;
			return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), Vector3.forward); }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		/// <summary>The clip that PlayOneShot played last.</summary>
		public AudioClip lastOneShot { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
	}


	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public float startDelay { get; set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
	}
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
	}
	public sealed class GUILayoutOption { }
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
