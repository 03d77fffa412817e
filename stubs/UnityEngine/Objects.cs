// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Objects live in one scene list; a GameObject set inactive is a prefab that
// Find, FindGameObjectsWithTag and the frame loop skip. The transform hierarchy is real
// (position and rotation, no scale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static void Destroy(Object o)
		{
			// In this stub, destroying a component does nothing, and a GameObject is removed at
			// once. Unity removes components too, and it destroys objects only after the current
			// frame's update loop.
			if (o is not GameObject go) return;
			go.transform.parent = null;
			foreach (var g in go.Hierarchy()) { g.destroyed = true; GameObject.scene.Remove(g); }
		}

		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).transform.root.gameObject.kept = true;

		public static Object FindObjectOfType(Type type) =>
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

		// Copies the hierarchy with its components (fields copied as they are); the copy is active,
		// named "<name>(Clone)", and each copied component gets its Awake.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// In this stub, the copy is always active, and references that point into the original
			// hierarchy still point there. Unity keeps the original's active state and remaps such
			// references to the copy.
			var copy = Copy((GameObject)original, null);
			copy.name += "(Clone)";
			copy.activeSelf = true;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var g in copy.Hierarchy()) foreach (var c in g.components) Host.Awake(c);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (var c in source.components.Where(c => c is not Transform)) copy.components.Add(c.CopyTo(copy));
			foreach (var child in source.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		// Calls the named method, with arg, on every script of this object that has it.
		public void SendMessage(string method, object arg)
		{
			// This stub finds only public methods, and if no script has the method, nothing
			// happens. Unity also calls non-public methods and, by default, logs an error when
			// nothing receives the message.
			foreach (var c in components.ToList())
				c.GetType().GetMethod(method)?.Invoke(c, new[] { arg });
		}

		// A name with '/' is a path: its first part names an object, the rest its descendants.
		public static GameObject Find(string name)
		{
			var parts = name.Split('/', 2);
			var go = scene.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
			return parts.Length == 1 || go == null ? go : go.transform.Find(parts[1])?.gameObject;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		internal IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Hierarchy()));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		internal Component CopyTo(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour m) m.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StartCoroutine_Auto(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Host.StopCoroutines(this);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var (p, r) = (position, rotation);
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				(position, rotation) = (p, r);
			}
		}

		public Transform root => parent == null ? this : parent.root;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
				if ((t = t?.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
