// Part of the stand-in for the Unity engine (no rendering or physics): Object, GameObject, Component, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
			set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
		}

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType() + ")"; }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		// as in Unity, a destroyed object equals null
		public static bool operator ==(Object x, Object y) { return !x && !y || (object)x == y && x; }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals(null) here, whereas
		/// Unity's Equals treats a destroyed object as equal to null just as its == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object o) { Engine.Destroy(o, false); }
		public static void DestroyImmediate(Object o) { Engine.Destroy(o, true); }
		internal virtual Object Copy() { var o = (Object)MemberwiseClone(); o.objName = name + "(Clone)"; return o; }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return (Collider)go.GetComponent(typeof(Collider)); } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)go.GetComponent(typeof(ParticleEmitter)); } }
		public bool active { get { return go.active; } set { go.active = value; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
		public void BroadcastMessage(string method) { go.BroadcastMessage(method); }
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				var mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && go.activeInHierarchy) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = Engine.Invoke(this, m, value) as IEnumerator;
			return e == null ? null : Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, inScene = true;
		internal int layer;
		Transform tr;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			if (scene) Engine.objects.Add(this);
			tr = (Transform)AddComponent(typeof(Transform));
		}

		internal bool activeInHierarchy
		{
			get { return inScene && !destroyed && self && (tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}

		public Transform transform { get { return tr; } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		// Unity 3.x: the object's own flag
		public bool active
		{
			get { return self; }
			set { var was = Engine.ActiveStates(this); self = value; Engine.ActivationChanged(was); }
		}

		public void SetActiveRecursively(bool state)
		{
			var was = Engine.ActiveStates(this);
			foreach (var g in Engine.Subtree(this)) g.self = state;
			Engine.ActivationChanged(was);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) && tr != null) return tr;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
			var c = AddRaw(type);
			var mb = c as MonoBehaviour;
			if (mb != null) Engine.Wake(mb);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (inScene) Engine.comps.Add(c);
			return c;
		}

		public Component AddComponent(string className) { return AddComponent(Engine.TypeByName(className)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (var c in comps) if (c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(GameObject g, Type type, bool all, List<Component> list)
		{
			if (!all && !g.self) return;
			foreach (var c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (var t in g.tr.children) Collect(t.go, type, all, list);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		internal void SendMessage(string method, object value, SendMessageOptions options) { Engine.Send(new[] { this }, method, value, options); }
		public void SendMessageUpwards(string method, object value)
		{
			var list = new List<GameObject>();
			for (var t = tr; t != null; t = t.parentT) list.Add(t.go);
			Engine.Send(list, method, value, SendMessageOptions.RequireReceiver);
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		void BroadcastMessage(string method, object value, SendMessageOptions options) { Engine.Send(Engine.Subtree(this), method, value, options); }

		public static GameObject Find(string name) { return Engine.Find(name, true); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = new Vector3(1, 1, 1);
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		internal Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.position + Quaternion.Rotate(parentT.rotation, Vector3.Scale(parentT.lossyScale, lp)); }
			set { lp = parentT == null ? value : Div(Quaternion.Rotate(parentT.rotation.Inverse(), value - parentT.position), parentT.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { lr = parentT == null ? value : parentT.rotation.Inverse() * value; }
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// like Unity, re-parenting keeps the world position, rotation and scale
		public Transform parent
		{
			get { return parentT; }
			set
			{
				for (var t = value; t != null; t = t.parentT) if (t == this) return;
				var was = Engine.ActiveStates(go);
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				ls = parentT == null ? s : Div(s, parentT.lossyScale);
				Engine.ActivationChanged(was);
			}
		}

		internal void SetParentRaw(Transform p) { parentT = p; if (p != null) p.children.Add(this); }
		internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }

		public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }

		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Rotate(rotation, direction); }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Rotate(rotation.Inverse(), direction); }
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.Axis(axis, angle);
			position = point + Quaternion.Rotate(q, position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;
		/// <summary>
		/// Only the one-type constructor exists here; Unity's RequireComponent also takes two or
		/// three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		internal object wait;
		internal float until;
		internal int frame;
	}
}
