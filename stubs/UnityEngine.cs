// Plain stand-in for the Unity engine's API (the engine can't be had here and is not rebuilt):
// only the members that src/ and example/ call. Maths is real; there is no renderer, no collision
// detection, no wheel or contact physics and no engine loop, and nothing moves by itself.
// The host (example/) builds the scene, sets the input and calls the scripts' messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
		N.Quaternion q => new N.Quaternion(x, y, z, w);
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		// The engine turns about z, then x, then y, as yaw-pitch-roll does.
		public static Quaternion Euler(Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.Deg2Rad));
		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator *(Quaternion r, Vector3 v)
		{
			N.Vector3 t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(t.X, t.Y, t.Z);
		}
		// Read back in the same order (rotation matrix = Ry * Rx * Rz), each angle in 0..360.
		public Vector3 eulerAngles => new Vector3(Deg(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))), Deg(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Deg(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Deg(float radians) => (radians / Mathf.Deg2Rad % 360 + 360) % 360;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public enum ScaleMode { ScaleToFit }

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 1 / Deg2Rad;
		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float DeltaAngle(float current, float target)
		{
			float d = ((target - current) % 360 + 360) % 360;
			return d > 180 ? d - 360 : d;
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static float value => (float)source.NextDouble();
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2 * MathF.PI, radius = MathF.Sqrt(value);
				return new Vector2(MathF.Cos(angle), MathF.Sin(angle)) * radius;
			}
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Prints to standard output, which the tests read. Unity writes to its console log
		/// instead.
		/// </summary>
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>The host sets the keys held and the axis values of each frame.</summary>
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static void SetFrame(IEnumerable<string> keys, Dictionary<string, float> axisValues)
		{
			down = keys.Except(held).ToHashSet();
			held = keys.ToHashSet();
			axes = axisValues;
		}
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => down.Contains(name);
		/// <summary>
		/// Gives the value the host set, or 0 for any other name. Unity smooths keyboard axes and
		/// throws for an axis that its input settings do not define.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	public static class Screen
	{
		public static bool lockCursor;
		public static int width = 800, height = 600;
	}

	public static class GUI
	{
		/// <summary>
		/// Draws nothing: each call only prints one line, which the tests match.
		/// </summary>
		public static void Box(Rect position, string text) => Debug.Log("GUI.Box " + position + " " + text);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Debug.Log("GUI.DrawTexture " + position + " " + image?.name);
	}

	public static class Resources
	{
		/// <summary>A texture named by its path, when Resources/path.png lies beside the running program.</summary>
		public static Object Load(string path) => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Copies the original's game object with its children and components, puts it in the scene there and returns the copy's matching component.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy(((Component)original).gameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy.GetComponent(original.GetType());
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			// The copy keeps the original's name, whereas Unity adds (Clone) to the root copy's
			// name.
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			if(parent != null)
			{
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach(Component c in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach(Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		/// <summary>Every game object made, in the order made: the scene that the host runs.</summary>
		public static readonly List<GameObject> scene = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public string tag;
		public readonly Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); scene.Add(this); }
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public static GameObject FindWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag);
		/// <summary>Calls the public method of that name on each of this object's scripts that has one.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				// Only public methods are found, and a missing one is skipped silently. Unity also
				// calls non-public methods, and by default it logs an error when nothing receives
				// the message.
				b.GetType().GetMethod(methodName)?.Invoke(b, value == null ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public ParticleEmitter particleEmitter => (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		/// <summary>
		/// Setting a parent keeps localPosition, so the world position moves, and a null parent
		/// throws. Unity keeps the world position and takes null to unparent.
		/// </summary>
		public Transform parent { get => parentTransform; set { parentTransform = value; value.children.Add(this); } }
		/// <summary>
		/// Matches a direct child's name only. Unity also takes a slash-separated path.
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.name == name);
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 position { get => parent == null ? localPosition : parent.position + parent.rotation * localPosition; set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		public Quaternion rotation { get => parent == null ? localRotation : parent.rotation * localRotation; set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		public Vector3 forward => rotation * Vector3.forward;
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
	}

	/// <summary>Holds the body's motion; forces change velocity by one fixed step (0.02 s), and nothing moves it.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public Vector3 position => transform.position;
		public Quaternion rotation => transform.rotation;
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
		/// <summary>
		/// Velocity changes at once, and torque ignores the inertia tensor. Unity applies forces in
		/// its next physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity += force * (0.02F / mass);
		public void AddRelativeForce(Vector3 force) => AddForce(rotation * force);
		public void AddRelativeTorque(Vector3 torque) => angularVelocity += rotation * torque * 0.02F;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }
	public class Camera : Behaviour { }
	public class GUITexture : Behaviour { }
	public class Collider : Component { }
	public class CharacterController : Collider { }

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, suspensionDistance;
		public JointSpring suspensionSpring;
	}

	public class ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public class ParticleEmitter : Component
	{
		public int particleCount;
		public void Emit(int count) => particleCount += count;
	}

	public class Renderer : Component
	{
		Material own;
		/// <summary>Each renderer gets its own material on first use.</summary>
		public Material material => own ??= new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
}
