// Stand-in for the Unity engine's components and assets (renderers, audio, animation, colliders, GUI elements).
// Not Unity: nothing is drawn or heard; each member keeps the state that the game reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1, 1);

		public Material() { }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		/// <summary>
		/// Both texture setters ignore propertyName and always change the main texture's offset or
		/// scale, unlike Unity, which sets the named texture property.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	public class AudioClip : Object { }

	public class Font : Object { }

	public class AnimationClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;

		/// <summary>
		/// isPlaying turns true when a clip is set and nothing here clears it again, unlike Unity,
		/// where it turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip; }
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			// Only active objects and live components count, and the camera's enabled flag is not
			// checked, unlike Unity, which takes the first enabled camera tagged MainCamera.
			get { return (Camera)Player.Scene().Where(g => g.active && g.tag == "MainCamera").Select(g => g.GetComponent(typeof(Camera))).FirstOrDefault(c => c); }
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode;
		public float speed = 1, time;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName }; }
		/// <summary>
		/// Reports success even when no state of that name was added, unlike Unity, whose Play
		/// returns false when the animation cannot be played.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation, float fadeLength) { playing = animation; }

		internal override Component Copy()
		{
			var copy = (Animation)base.Copy();
			copy.states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Key, wrapMode = p.Value.wrapMode, speed = p.Value.speed, time = p.Value.time });
			return copy;
		}
	}

	// Colliders act on the ground plane: the field is flat and everything stands on it.
	public abstract class Collider : Component
	{
		internal abstract bool Push(ref Vector3 p, float radius, out Vector3 normal);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Push(ref Vector3 p, float radius, out Vector3 normal)
		{
			Vector3 c = transform.position, h = size / 2;
			Vector3 d = p - new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), p.y, Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
			normal = d.normalized;
			if (d.magnitude >= radius) return false;
			if (d.magnitude == 0)
			{
				// Inside the box: out through the nearer face.
				float dx = h.x - Math.Abs(p.x - c.x), dz = h.z - Math.Abs(p.z - c.z);
				normal = dx < dz ? new Vector3(Mathf.Sign(p.x - c.x), 0, 0) : new Vector3(0, 0, Mathf.Sign(p.z - c.z));
				p += normal * Math.Min(dx, dz);
			}
			p += normal * (radius - d.magnitude);
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Push(ref Vector3 p, float r, out Vector3 normal)
		{
			Vector3 d = p - transform.position;
			d.y = 0;
			normal = d.normalized;
			if (d.magnitude >= radius + r) return false;
			if (normal.magnitude == 0) normal = Vector3.forward;
			p = transform.position + normal * (radius + r) + new Vector3(0, p.y - transform.position.y, 0);
			return true;
		}
	}

	public class CharacterController : CapsuleCollider
	{
		// Moves, stopped by the other colliders of the scene, and tells the object what it hit.
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			var hits = new List<ControllerColliderHit>();
			foreach (Collider c in Player.Scene().Where(g => g.active && g != gameObject).SelectMany(g => g.components.OfType<Collider>()))
				if (c.Push(ref p, radius, out Vector3 normal)) hits.Add(new ControllerColliderHit { normal = normal, collider = c, gameObject = c.gameObject });
			transform.position = p;
			foreach (ControllerColliderHit hit in hits) Player.Send(gameObject, "OnControllerColliderHit", hit);
		}
	}

	public class ControllerColliderHit
	{
		public Vector3 normal;
		public Collider collider;
		public GameObject gameObject;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIElement : Behaviour
	{
		// The element's rectangle in screen pixels, origin bottom left.
		public virtual Rect GetScreenRect() { return new Rect(); }
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 1);

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public TextAnchor anchor;
		public Font font;
		public Material material;

		// Text is laid out at 10 x 20 pixels a character, centred on its position.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width - text.Length * 5, p.y * Screen.height - 10, text.Length * 10, 20);
		}
	}

	public class GUISkin
	{
		public Font font;
	}

	// Immediate-mode GUI: records what each OnGUI draws; a tap that begins inside a toggle flips it.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color contentColor;

		public static void Label(Rect position, string text) { Player.Draw("label " + position + " " + text); }
		public static void DrawTexture(Rect position, Texture image) { Player.Draw("texture " + position + " " + image); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			Player.Draw("toggle " + position + " " + (value ? "on " : "off ") + text);
			bool tapped = Input.touches.Any(t => t.phase == TouchPhase.Began && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
			return tapped ? !value : value;
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			// The value comes back unchanged, so no input ever moves this scrollbar, unlike Unity.
			Player.Draw("scrollbar " + position + " " + value);
			return value;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Player.Draw("scrollview " + position + " " + viewRect);
			return scrollPosition;
		}

		public static void EndScrollView() { Player.Draw("end scrollview"); }
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is dropped, so nothing adds the required component, unlike Unity, which adds it
		/// along with the component that asks for it.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }
}
