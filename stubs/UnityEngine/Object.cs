// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): not Unity, a plain replacement that lets the game's scripts run. The frame loop
// that calls their messages is in StandIn.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { StandIn.destroyQueue.Add(obj); }

		/// <summary>A copy of the object with its children and components (public fields copied).</summary>
		public static Object Instantiate(Object original) { return StandIn.Clone((GameObject)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject original works in this stub: a component throws an invalid cast,
			// whereas Unity clones that component's object and returns the copied component.
			GameObject copy = StandIn.Clone((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// This stub marks the root of any object it is given, whereas Unity's
			// DontDestroyOnLoad works only on root objects or components on them.
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			StandIn.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) StandIn.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) c.HierarchyActive(true);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.activeInHierarchy ? child.gameObject.GetComponentInChildren<T>() : null;
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that was never defined simply matches nothing and gives null in this stub,
			// whereas Unity throws a UnityException.
			return StandIn.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		/// <summary>Calls the method of that name on every script of this object.</summary>
		public void SendMessage(string methodName) { SendMessage(methodName, StandIn.noArgument); }

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				StandIn.Call(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		/// <summary>Told when its object becomes active or inactive in the hierarchy.</summary>
		internal virtual void HierarchyActive(bool active) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject.activeInHierarchy) EnabledChanged(value);
			}
		}

		internal virtual void EnabledChanged(bool value) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void HierarchyActive(bool active)
		{
			if (active)
			{
				if (!awoken) { awoken = true; StandIn.Call(this, "Awake"); }
				if (enabled) StandIn.Call(this, "OnEnable");
			}
			else
			{
				if (enabled) StandIn.Call(this, "OnDisable");
				StandIn.StopRoutines(this, null);
			}
		}

		internal override void EnabledChanged(bool value) { StandIn.Call(this, value ? "OnEnable" : "OnDisable"); }

		public void StartCoroutine(IEnumerator routine) { StandIn.StartRoutine(this, routine, null); }

		public void StartCoroutine(string methodName) { StartCoroutine(methodName, StandIn.noArgument); }

		public void StartCoroutine(string methodName, object value)
		{
			MethodInfo method = StandIn.FindMethod(GetType(), methodName);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				StandIn.Log("Coroutine '" + methodName + "' couldn't be started!");
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			StandIn.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) { StandIn.StopRoutines(this, methodName); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		internal Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Moves in the object's own axes.</summary>
		public void Translate(Vector3 translation) { position += rotation * translation; }

		/// <summary>Changes the parent and keeps the world position and rotation.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = pos;
			rotation = rot;
			if (was != gameObject.activeInHierarchy) StandIn.Activate(gameObject, !was);
		}
	}
}
