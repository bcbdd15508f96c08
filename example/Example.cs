// The engine's part: builds the scene as the engine's scene file would, then runs one frame with
// nothing pressed and one frame per line of standard input (see README.md for the words).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Behaviours whose Start has been called. Frame adds each one it finds, so Start runs once per
	/// behaviour, including clones made during another Start.
	/// </summary>
	static HashSet<MonoBehaviour> started;
	/// <summary>
	/// True when the previous frame held saw, so a held saw sends OnTriggerStay and a fresh one
	/// sends OnTriggerEnter.
	/// </summary>
	static bool sawing;
	static GameObject bike, cursor, chainsaw, camera;

	public static void Main()
	{
		Build();
		// The empty opening frame runs every Start and prints a status line before any input is
		// read.
		Frame("");
		for(string line; (line = Console.ReadLine()) != null;)
		{
			Frame(line);
		}
	}

	/// <summary>Makes a fresh scene: the bike, the GUI, the cursor, the spawn point and the enemy manager.</summary>
	public static void Build()
	{
		// The scene, cursor lock, input and both fields are reset here, so Build can run again, as
		// each test does.
		GameObject.scene.Clear();
		Screen.lockCursor = false;
		Input.SetFrame(new string[0], new Dictionary<string, float>());
		started = new HashSet<MonoBehaviour>();
		sawing = false;
		// The zombie prefab is an asset, not part of the scene: only its clones run.
		GameObject zombie = new GameObject("Zombie");
		zombie.AddComponent<Rigidbody>();
		zombie.AddComponent<ParticleEmitter>();
		zombie.AddComponent<ZombieScript>();
		Child(Child(Child(zombie.transform, "zombie").transform, "Armature").transform, "Master").AddComponent<Renderer>();
		// GameObject's constructor adds every object to the scene. This Clear drops the prefab and
		// its three children from the scene, while zombie keeps them for the manager.
		GameObject.scene.Clear();

		bike = new GameObject("Bike") { tag = "Player" };
		bike.transform.position = new Vector3(0, 1, 0);
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<ChariScript>();
		Child(bike.transform, "CenterOfMass").transform.localPosition = new Vector3(0, 0.5F, 0);
		foreach(string name in new[] { "FrontWheelCollider", "RearWheelCollider", "RearTrainingWheelColliderR", "RearTrainingWheelColliderL" })
		{
			Child(bike.transform, name).AddComponent<WheelCollider>();
		}
		Transform body = Child(Child(bike.transform, "Chari").transform, "superbicycle").transform;
		foreach(string name in new[] { "FrontWheel", "handle", "RearWheel" })
		{
			Child(body, name);
		}
		chainsaw = Child(bike.transform, "Chainsaw");
		chainsaw.AddComponent<Collider>();
		camera = Child(bike.transform, "Main Camera");
		camera.AddComponent<MouseLook>().cam = camera.AddComponent<Camera>();

		GUIScript gui = new GameObject("GUI").AddComponent<GUIScript>();
		gui.map = new Texture2D { name = "map" };
		gui.dot = new Texture2D { name = "dot" };
		cursor = new GameObject("Cursor");
		cursor.AddComponent<GUITexture>();
		cursor.AddComponent<MouseCursor>();
		GameObject spawn = new GameObject("Spawn");
		spawn.transform.position = new Vector3(0, 5, 0);
		EnemyManagerScript manager = new GameObject("EnemyManager").AddComponent<EnemyManagerScript>();
		manager.spawn = spawn.transform;
		manager.zombie = zombie.transform;
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	/// <summary>Runs one frame with the input that the line's words name, then prints the status line.</summary>
	public static void Frame(string line)
	{
		// Empty entries are dropped, so an empty line gives no words and nothing held.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Dictionary<string, float> axes = new Dictionary<string, float>();
		foreach(string word in words)
		{
			if(word == "a" || word == "d")
			{
				// With both a and d on one line, the later word wins: "a d" gives 1.
				axes["Horizontal"] = word == "a" ? -1 : 1;
			}
			if(word.StartsWith("mouse:"))
			{
				// "mouse:5,0" gives Mouse X 5 and Mouse Y 0. A word without a comma throws when
				// delta[1] is read.
				string[] delta = word.Substring(6).Split(',');
				axes["Mouse X"] = float.Parse(delta[0]);
				axes["Mouse Y"] = float.Parse(delta[1]);
			}
		}
		// Input is set before any Start runs, so Start methods see this frame's keys.
		Input.SetFrame(words, axes);
		// Repeats until a pass finds no new behaviour. started.Add is true only for unseen ones,
		// and ToList finishes the scan before any Start can add objects.
		for(List<MonoBehaviour> fresh; (fresh = Behaviours().Where(started.Add).ToList()).Count > 0;)
		{
			foreach(MonoBehaviour b in fresh)
			{
				b.GetType().GetMethod("Start")?.Invoke(b, null);
			}
		}
		// The order within a frame is FixedUpdate, the ground contacts, the chainsaw trigger, the
		// click, Update, then OnGUI.
		Send("FixedUpdate");
		if(words.Contains("ground"))
		{
			foreach(ZombieScript z in Zombies())
			{
				z.gameObject.SendMessage("OnCollisionStay");
			}
		}
		if(words.Contains("saw"))
		{
			// Only the nearest zombie is hit, with the chainsaw's Collider as the argument.
			Nearest().gameObject.SendMessage(sawing ? "OnTriggerStay" : "OnTriggerEnter", chainsaw.GetComponent(typeof(Collider)));
		}
		sawing = words.Contains("saw");
		if(words.Contains("click"))
		{
			cursor.SendMessage("OnMouseDown");
		}
		Send("Update");
		Send("OnGUI");
		ZombieScript nearest = Nearest();
		// With no zombie, the three zombie fields print empty.
		Console.WriteLine($"player {bike.transform.position} {bike.transform.rotation.eulerAngles} steer {Wheel("FrontWheelCollider").steerAngle} motor {Wheel("RearWheelCollider").motorTorque} brake {Wheel("RearWheelCollider").brakeTorque} camera {camera.transform.localEulerAngles} zombie {nearest?.transform.position} {nearest?.rigidbody.velocity.magnitude} {nearest?.particleEmitter.particleCount}");
	}

	static IEnumerable<MonoBehaviour> Behaviours() => GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>());

	static void Send(string message)
	{
		// The list is a snapshot, so objects made while the message runs get it only from the next
		// call.
		foreach(GameObject g in GameObject.scene.ToList())
		{
			g.SendMessage(message);
		}
	}

	static WheelCollider Wheel(string name) => (WheelCollider)bike.transform.Find(name).GetComponent(typeof(WheelCollider));

	public static IEnumerable<ZombieScript> Zombies() => Behaviours().OfType<ZombieScript>();

	/// <summary>
	/// Zombies are ordered by straight-line distance to the bike. OrderBy keeps scene order for
	/// ties, and no zombie gives null.
	/// </summary>
	public static ZombieScript Nearest() => Zombies().OrderBy(z => (z.transform.position - bike.transform.position).magnitude).FirstOrDefault();
}
