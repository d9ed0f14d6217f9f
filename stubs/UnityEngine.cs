// A plain stand-in for the Unity engine, which can't be had here: only the members that the scripts
// in src/ call, written from those calls. Engine and Input.Set are the host's part: frames, touches,
// the delayed Destroy and the input of the next frame. No gravity, drag or collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3();
	public float magnitude => Num().Length();
	public static Vector3 operator -(Vector3 a, Vector3 b) => Of(a.Num() - b.Num());
	internal N.Vector3 Num() => new N.Vector3(x, y, z);
	internal static Vector3 Of(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {
	internal N.Quaternion q;
	internal static Quaternion Euler(Vector3 e) =>
		new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180) };
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1, 1, 1, 1);
	public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow }
public enum PrimitiveType { Sphere }

/// <summary>
/// Fixed at 0.02 in this stub, unlike Unity, where outside FixedUpdate it is the length of the last
/// frame.
/// </summary>
public static class Time { public static float deltaTime => 0.02f; }
public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }

public class Object {
	public string name;
	internal bool gone;
	public static implicit operator bool(Object o) => o != null && !o.gone;

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var source = (GameObject)original;
		var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
		// Child objects of the source are not copied in this stub, unlike Unity, which clones the
		// whole hierarchy.
		foreach (var part in source.parts.Where(p => p is not Transform)) clone.Add((Component)part.MemberwiseClone());
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		return clone;
	}

	/// <summary>
	/// A destroyed component stays on its object in this stub, and a destroyed object leaves its
	/// components and children alive, unlike Unity, which removes the component and destroys an
	/// object's children with it.
	/// </summary>
	public static void Destroy(Object obj) => Engine.dying.Add(obj);
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal List<Component> parts = new List<Component>();
	public GameObject(string name) { this.name = name; Add(new Transform()); Engine.joining.Add(this); }
	public Transform transform => GetComponent<Transform>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Renderer renderer => GetComponent<Renderer>();
	public T GetComponent<T>() where T : Component => parts.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));
	internal Component Add(Component part) { part.gameObject = this; parts.Add(part); return part; }

	public static GameObject CreatePrimitive(PrimitiveType type) {
		var primitive = new GameObject(type.ToString());
		primitive.AddComponent<Renderer>();
		primitive.AddComponent<Collider>();
		return primitive;
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.rigidbody;
	public Renderer renderer => gameObject.renderer;
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal bool started;
	public static void print(object message) => Debug.Log(message);
}

public class Transform : Component {
	public Transform parent;
	N.Vector3 local;
	N.Quaternion turn = N.Quaternion.Identity;
	N.Vector3 Origin => parent == null ? N.Vector3.Zero : parent.position.Num();
	N.Quaternion Facing => parent == null ? N.Quaternion.Identity : parent.rotation.q;

	public Vector3 position {
		get => Vector3.Of(Origin + N.Vector3.Transform(local, Facing));
		set => local = N.Vector3.Transform(value.Num() - Origin, N.Quaternion.Inverse(Facing));
	}
	public Quaternion rotation {
		get => new Quaternion { q = Facing * turn };
		set => turn = N.Quaternion.Inverse(Facing) * value.q;
	}
	public Vector3 eulerAngles {
		get {
			var q = rotation.q;
			float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
			float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
			float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}
		set => rotation = Quaternion.Euler(value);
	}
	static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

	internal N.Vector3 Along(N.Vector3 v) => N.Vector3.Transform(v, rotation.q);
	public void Translate(float x, float y, float z) => position = Vector3.Of(position.Num() + Along(new N.Vector3(x, y, z)));
	public void Rotate(float x, float y, float z) => turn *= Quaternion.Euler(new Vector3(x, y, z)).q;
}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public void AddForce(float x, float y, float z) => velocity = Vector3.Of(velocity.Num() + new N.Vector3(x, y, z) * Time.deltaTime);
	public void AddRelativeForce(Vector3 force) {
		var f = transform.Along(force.Num());
		AddForce(f.X, f.Y, f.Z);
	}
}

public class Collider : Component {
	public Vector3 size = new Vector3(1, 1, 1);
	public bool isTrigger;
}

public class Collision { public GameObject gameObject { get; internal set; } }
public class Renderer : Component { public Material material; }
public class Material : Object { }
public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }
public class GUIText : Behaviour { public string text = ""; }

public static class Input {
	static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
	static HashSet<int> clicks = new HashSet<int>();
	static float mouseX;

	/// <summary>The host's part: what is held from the next frame on; buttons press in that frame only.</summary>
	public static void Set(IEnumerable<string> keys, IEnumerable<int> buttons, float mouseXMove) {
		held = new HashSet<string>(keys);
		clicks = new HashSet<int>(buttons);
		mouseX = mouseXMove;
	}
	internal static void EndFrame() { before = new HashSet<string>(held); clicks.Clear(); }

	public static bool GetKey(string name) => held.Contains(name);
	public static bool GetKey(KeyCode key) => GetKey(key.ToString().Replace("Arrow", "").ToLower());
	public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
	public static bool GetMouseButtonDown(int button) => clicks.Contains(button);
	/// <summary>
	/// Horizontal and Vertical jump straight to -1, 0 or 1 in this stub, unlike Unity's default
	/// input axes, which ramp toward the key's value over several frames.
	/// </summary>
	public static float GetAxis(string axisName) =>
		axisName == "Mouse X" ? mouseX : axisName == "Horizontal" ? Axis("d", "right", "a", "left") : Axis("w", "up", "s", "down");
	static float Axis(string plus, string plus2, string minus, string minus2) =>
		(GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
}

/// <summary>The host's part: the scene's live objects and the frames that run their scripts.</summary>
public static class Engine {
	internal static List<GameObject> objects = new List<GameObject>(), joining = new List<GameObject>();
	internal static HashSet<Object> dying = new HashSet<Object>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	public static int frame;
	public static IEnumerable<GameObject> Live => objects;

	/// <summary>Takes a new object out of the scene, to serve as a prefab for Instantiate.</summary>
	public static GameObject Prefab(GameObject prefab) { joining.Remove(prefab); return prefab; }

	public static void Reset() {
		objects.Clear(); joining.Clear(); dying.Clear(); touching.Clear();
		frame = 0;
		Input.Set(new string[0], new int[0], 0);
		Input.EndFrame();
	}

	public static void Frame(int physicsSteps = 1) {
		objects.AddRange(joining);
		joining.Clear();
		var scripts = objects.SelectMany(g => g.parts.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
		foreach (var s in scripts.Where(s => !s.started)) { s.started = true; Call(s, "Start"); }
		for (int step = 0; step < physicsSteps; step++) {
			foreach (var s in scripts) Call(s, "FixedUpdate");
			foreach (var body in objects.Select(g => g.rigidbody).Where(b => b != null))
				body.transform.position = Vector3.Of(body.transform.position.Num() + body.velocity.Num() * Time.deltaTime);
			Touch();
		}
		foreach (var s in scripts) Call(s, "Update");
		foreach (var obj in dying) {
			obj.gone = true;
			if (obj is GameObject g) { objects.Remove(g); joining.Remove(g); }
		}
		dying.Clear();
		Input.EndFrame();
		frame++;
	}

	/// <summary>
	/// Every overlapping pair gets collision or trigger messages in this stub, unlike Unity, which
	/// sends them only when at least one of the two objects has a Rigidbody.
	/// </summary>
	static void Touch() {
		var colliders = objects.SelectMany(g => g.parts.OfType<Collider>()).ToList();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < colliders.Count; i++)
			for (int j = i + 1; j < colliders.Count; j++)
				if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
		foreach (var pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
		foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.gameObject && p.Item2.gameObject)) Send(pair, "Exit");
		touching = now;
	}

	/// <summary>
	/// Boxes are compared along the world axes, ignoring rotation and scale, unlike Unity's
	/// colliders, which turn and scale with their transform.
	/// </summary>
	static bool Overlap(Collider a, Collider b) {
		var apart = N.Vector3.Abs(a.transform.position.Num() - b.transform.position.Num()) * 2;
		var reach = a.size.Num() + b.size.Num();
		return apart.X < reach.X && apart.Y < reach.Y && apart.Z < reach.Z;
	}

	static void Send((Collider, Collider) pair, string phase) {
		var (a, b) = pair;
		bool trigger = a.isTrigger || b.isTrigger;
		foreach (var (to, other) in new[] { (a, b), (b, a) })
			foreach (var s in to.gameObject.parts.OfType<MonoBehaviour>().ToList())
				Call(s, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision { gameObject = other.gameObject });
	}

	static void Call(MonoBehaviour script, string method, params object[] args) =>
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
}

}
