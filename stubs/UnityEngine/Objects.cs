// Stand-in for the Unity engine: its scene objects and components, with only the members the game's
// scripts call. Awake, Start and the other messages are sent by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// True for any object that is not null, even a destroyed one; Unity's test is also false
		/// once the object is destroyed.
		/// </summary>
		public static implicit operator bool(Object o) { return (object)o != null; }

		// A destroyed object leaves the scene; a destroyed component leaves its object. The components
		// destroyed are sent OnDestroy.
		public static void Destroy(Object o)
		{
			// Removal is immediate, and a destroyed GameObject's children stay in the scene; Unity
			// destroys the children too and waits until the end of the frame.
			Component[] destroyed = o is GameObject g ? g.components.ToArray() : new[] { (Component)o };
			if (o is Component c) c.gameObject.components.Remove(c);
			else Engine.objects.Remove((GameObject)o);
			foreach (Component d in destroyed) Engine.Call(d, "OnDestroy");
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not called here but in the next Frame; Unity calls it inside AddComponent
			// on an active object.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() where T : Component { return transform.GetComponentInChildren<T>(); }

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag); }

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// This object first, then its descendants.
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
			{
				if (found != null) return found;
				found = child.GetComponentInChildren<T>();
			}
			return found;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { parentTransform = value; value.children.Add(this); }
		}

		// Parents do not carry their children here, so local and world rotation are the same.
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.parent)
			{
				if (t == other) return true;
			}
			return false;
		}

		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public enum CollisionFlags { None = 0, Below = 4 }

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
	}

	// The floor is a plane at y = 0: a move that reaches it stops there and touches it from above.
	public class CharacterController : Collider
	{
		public bool isGrounded;

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			transform.position = p;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Animation : Component
	{
		public string playing = string.Empty;

		public void CrossFade(string clip) { playing = clip; }

		public bool IsPlaying(string clip) { return playing == clip; }
	}

	public class Camera : Component
	{
		/// <summary>
		/// With no MainCamera object this throws NullReferenceException, where Unity's Camera.main
		/// gives null.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
