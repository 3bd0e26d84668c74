// Stand-in of the engine: objects, components and the scene they live in (see Engine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a._destroyed;
			bool bNull = b is null || b._destroyed;
			return (aNull || bNull) ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Destroyed at the end of this frame, or once the seconds have passed.</summary>
		public static void Destroy(Object o, float seconds = 0f)
		{
			if (!(o is null))
				Engine._destroyQueue.Add(new KeyValuePair<Object, float>(o, seconds));
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go._keepOnLoad = true;
		}

		/// <summary>Copies a GameObject with a new component of each of its components' types.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			foreach (Component c in source._components)
				copy.AddComponent(c.GetType());
			return copy;
		}

		internal virtual void DestroyNow() { _destroyed = true; }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal bool _started;

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		/// <summary>An exception in a script is logged and the frame goes on, as in the engine.</summary>
		internal void Call(string method)
		{
			for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi == null) continue;
				try { mi.Invoke(this, null); }
				catch (TargetInvocationException e) { Engine.Print("Exception: " + e.InnerException); }
				return;
			}
		}

		internal override void DestroyNow()
		{
			if (_destroyed) return;
			_destroyed = true;
			gameObject._components.Remove(this);
			Call("OnDisable");
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Transform parent;
		private Vector3 _position;

		/// <summary>Moving a transform moves the ones below it as far, as in the engine.</summary>
		public Vector3 position
		{
			get { return _position; }
			set
			{
				foreach (GameObject child in Engine._objects.Where(o => ReferenceEquals(o.transform.parent, this)).ToList())
				{
					Vector3 p = child.transform.position;
					child.transform.position = new Vector3(p.x + value.x - _position.x, p.y + value.y - _position.y, p.z + value.z - _position.z);
				}
				_position = value;
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _keepOnLoad;
		public bool active = true;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		/// <summary>An object outside the scene (a loaded prefab) is neither updated nor shown.</summary>
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			if (inScene) Engine._objects.Add(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Awake runs inside, as in the engine.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			_components.Add(c);
			c.Call("Awake");
			return c;
		}

		public T GetComponent<T>() where T : class { return _components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() where T : class { return _components.OfType<T>().ToArray(); }

		/// <summary>Sets this object and every object below it active or inactive.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Engine._objects.ToList())
				if (go.IsBelow(this)) go.active = state;
		}

		internal bool IsBelow(GameObject root)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (ReferenceEquals(t.gameObject, root)) return true;
			return false;
		}

		/// <summary>Active itself and under active parents.</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.active) return false;
				return true;
			}
		}

		internal override void DestroyNow()
		{
			if (_destroyed) return;
			foreach (GameObject child in Engine._objects.Where(o => o.transform.parent != null && ReferenceEquals(o.transform.parent.gameObject, this)).ToList())
				child.DestroyNow();
			foreach (Component c in _components.ToList())
				c.DestroyNow();
			_destroyed = true;
			Engine._objects.Remove(this);
		}
	}
}
