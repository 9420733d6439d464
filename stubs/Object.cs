// Stand-in for the Unity engine (Unity 3.x API names): objects, game objects, components and transforms,
// only as far as the game's scripts and the host use them. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal virtual void Kill() { destroyed = true; }

		// As in Unity, the object goes at the end of the current phase of the frame.
		public static void Destroy(Object obj) { if (obj) Player.Destroy(obj); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Player.Scene().Where(g => g.active).SelectMany(g => g.components)
				.Where(c => c && type.IsInstanceOfType(c)).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		// Copies the whole hierarchy of the original, pointing every reference into it at the copy.
		public static Object Instantiate(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = root.CloneTree(null, map);
			copy.name = root.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped))
							f.SetValue(c, mapped);
			foreach (GameObject g in map.Values.OfType<GameObject>()) Player.Add(g);
			foreach (Component c in map.Values.OfType<Component>()) Player.Awake(c);
			return map[original];
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool isActive = true, asset;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool appear)
		{
			this.name = name;
			_transform = new Transform { gameObject = this };
			components.Add(_transform);
			if (appear) Player.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return isActive; }
			set { isActive = value; if (!value) Player.StopCoroutines(this); }
		}

		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!asset) Player.Awake(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			if (includeInactive || active) found.AddRange(components.Where(c => c && type.IsInstanceOfType(c)));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
			return found.ToArray();
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.Scene().Where(g => g.active && g.tag == tag).ToArray(); }

		internal override void Kill()
		{
			base.Kill();
			Player.StopCoroutines(this);
			foreach (Component c in components) c.Kill();
			foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
			transform.SetParent(null);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name, false) { tag = tag, isActive = isActive };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.SetParent(parent);
			foreach (Component c in components.Where(c => c && !(c is Transform)))
			{
				Component cc = c.Copy();
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }

		public override string ToString() { return gameObject.name + " (" + GetType().Name + ")"; }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

		/// <summary>
		/// Writes straight to the console, unlike Unity, which sends the message to its log as
		/// Debug.Log does.
		/// </summary>
		public static void print(object message) { System.Console.WriteLine(message); }

		internal override Component Copy() { var c = (MonoBehaviour)base.Copy(); c.started = false; return c; }
	}

	public sealed class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		// Keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return _parent; }
			// Only world position and rotation are kept and localScale stays as it was, unlike
			// Unity, which also changes the local scale to keep the world scale.
			set { Vector3 p = position; Quaternion r = rotation; SetParent(value); position = p; rotation = r; }
		}

		internal void SetParent(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}

		Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
				localPosition = new Vector3(s.x != 0 ? p.x / s.x : 0, s.y != 0 ? p.y / s.y : 0, s.z != 0 ? p.z / s.z : 0);
			}
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }

		/// <summary>
		/// Only direct children are matched, by exact name, so a path with slashes finds nothing
		/// here, unlike Unity, where Find walks such a path down the hierarchy.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
