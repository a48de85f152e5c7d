// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		/// <summary>False for null and for destroyed objects, as in the engine.</summary>
		public static implicit operator bool(Object o) { return !IsNull(o); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Keeps the object (a component's game object) across scene loads.</summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.m_keepOnLoad = true;
		}

		/// <summary>
		/// This stub returns the name alone, whereas Unity's Object.ToString appends the type in
		/// parentheses, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_keepOnLoad;
		bool m_active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			PlayerLoop.s_objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>The object's own active flag; a child's flag does not follow its parent's.</summary>
		public bool active
		{
			get { return m_active && !m_destroyed; }
			set { m_active = value; }
		}

		public void SetActiveRecursively(bool state)
		{
			m_active = state;
			foreach (Transform child in transform.m_children) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>The active object named by a name or by a path of names ("barrier/barrier0"; from a root when it starts with "/").</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in PlayerLoop.s_objects.ToArray())
			{
				if (!go.active || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent;
					if (t == null || t.name != parts[i] || !t.gameObject.active) break;
				}
				if (i < 0 && (!path.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a component; scripts' public GUIStyle, array and string fields start empty as the serializer leaves them.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_gameObject = this;
			c.name = name;
			if (c is MonoBehaviour)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
					else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
			m_components.Add(c);
			if (c is MonoBehaviour && !PlayerLoop.s_building && active) ((MonoBehaviour)c).DoAwake();
			return c;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.m_children.ToArray()) child.gameObject.DestroyTree();
			if (transform.parent != null) transform.parent.m_children.Remove(transform);
			foreach (Component c in m_components) c.m_destroyed = true;
			m_destroyed = true;
			PlayerLoop.s_objects.Remove(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components) if (c is T && !c.m_destroyed) return c as T;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T && !c.m_destroyed) list.Add(c as T);
			return list.ToArray();
		}

		/// <summary>The components of this object and its descendants, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list) where T : class
		{
			if (!active) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.m_children) child.gameObject.CollectInChildren(list);
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Calls the named method on every enabled script of this object that has it.</summary>
		public void SendMessage(string method, object value)
		{
			// This stub skips disabled scripts and does not check whether the object itself is
			// active; Unity sends the message to disabled scripts too, and sends nothing to an
			// inactive object.
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.enabled) PlayerLoop.Invoke(b, method, value);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string method, object value) { m_gameObject.SendMessage(method, value); }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal IEnumerator m_routine;
		internal float m_wakeTime;
		internal int m_wakeFrame;
		internal MonoBehaviour m_owner;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		internal void DoAwake()
		{
			if (m_awoken) return;
			m_awoken = true;
			PlayerLoop.Invoke(this, "Awake", null);
		}

		/// <summary>Runs the routine up to its first yield now, then on from each yield in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_routine = routine, m_owner = this };
			PlayerLoop.Advance(c);
			return c;
		}

		public void StopAllCoroutines() { PlayerLoop.s_coroutines.RemoveAll(c => c.m_owner == this); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		/// <summary>Turns the transform about an axis of its own.</summary>
		public void Rotate(Vector3 axis, float degrees) { localRotation = localRotation * Quaternion.AngleAxis(degrees, axis); }

		/// <summary>Turns the transform about a world axis through its own position, by an angle in radians.</summary>
		public void RotateAround(Vector3 axis, float radians)
		{
			rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, axis) * rotation;
		}
	}
}
