// Stand-in for the Unity engine: rendering, physics, camera, sound and animation components that hold their values and simulate nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
		public Color color { get; set; } = Color.white;
	}
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// SetPixel and Apply do nothing in this stub, so no pixel data is kept, whereas Unity
		/// stores the colour and uploads it on Apply.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}
	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } }
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
	}
	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		/// <summary>The world area this collider stands on, for the few point queries the scripts make.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize)); } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		/// <summary>
		/// The test checks an axis-aligned box that ignores rotation. For a CircleCollider2D that
		/// box is the square around the circle, whereas Unity tests the circle itself.
		/// </summary>
		public bool OverlapPoint(Vector2 point) { var b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get; set; }
		public override Bounds bounds { get { return new Bounds(transform.position + (Vector3)Vector3.Scale(transform.lossyScale, center), Vector3.Scale(transform.lossyScale, size)); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, radius * 2f, 1f); } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		/// <summary>Holds the force: the velocity changes by force/mass, as one impulse would.</summary>
		public void AddForce(Vector2 force) { if (!isKinematic && mass > 0f) velocity += force / mass * Time.fixedDeltaTime; }
	}

	public struct JointMotor2D { public float motorSpeed { get; set; } }
	public enum JointLimitState2D { Inactive, LowerLimit, UpperLimit }
	public class SliderJoint2D : Behaviour { public bool useMotor { get; set; } public JointMotor2D motor { get; set; } public JointLimitState2D limitState { get; set; } }

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// An unknown name is added here as a new layer and its new index is returned, whereas
		/// Unity gives -1 for a layer name that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0) return i;
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Ray(Vector3 origin) { this.origin = origin; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		/// <summary>Finds the live 2D collider that stands at the ray's origin, if any.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// Direction and distance are ignored here, so only a collider under the origin point
			// is hit. Unity instead casts along the direction up to the distance.
			var c = OverlapPoint(origin, layerMask);
			return new RaycastHit2D { collider = c };
		}
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D c in Engine.AllComponents(typeof(Collider2D), false))
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point)) return c;
			return null;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; } = -1;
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
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s)); }
	}

	public class AudioClip : Object
	{
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		/// <summary>The clip that PlayOneShot played last.</summary>
		public AudioClip lastOneShot { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, since no sound plays. In Unity it turns false
		/// once a non-looping clip has finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
	}


	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}

	public class GUIText : Behaviour { }
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public sealed class GUILayoutOption { }
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
