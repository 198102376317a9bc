// Stand-in for the Unity engine, written from what the scripts and their host call. It has no
// renderer, sound device or scene loader: what would be drawn or sounded is printed, and the host
// runs the player's frames with Engine.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void DontDestroyOnLoad (Object target) {
			// No scene is ever unloaded here, so there is nothing to keep.
		}

		// The scene's objects of type T, game objects and their components, inactive ones too where asked.
		public static T[] FindObjectsOfType<T> (bool includeInactive) where T : Object {
			return GameObject.all.Where (gameObject => includeInactive || gameObject.activeSelf)
				.SelectMany (gameObject => gameObject.components.Cast<Object> ().Prepend (gameObject)).OfType<T> ().ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		List<Repeating> repeating = new List<Repeating> ();

		class Repeating {
			public string methodName;
			public float due;
			public float rate;
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			repeating.Add (new Repeating { methodName = methodName, due = Time.time + time, rate = repeatRate });
		}

		internal void CallDueRepeating () {
			foreach (Repeating call in repeating) {
				if (Time.time >= call.due) {
					call.due += call.rate;
					Call (call.methodName);
				}
			}
		}

		// Calls the named method without parameters, private too, where the class has it.
		internal bool Call (string methodName) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null) return false;
			method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
			return true;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public Transform transform { get; private set; }
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		/// <summary>
		/// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// Awake runs at once even on an inactive object, while Unity waits until the object is
		/// active.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			(component as MonoBehaviour)?.Call ("Awake");
			return component;
		}

		public void SendMessage (string methodName) {
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				received |= behaviour.Call (methodName);
			}
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return all.Find (gameObject => gameObject.activeSelf && gameObject.tag == tag);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		// Rows: the local x, y and z axes in world space.
		Num.Matrix4x4 rotation = Num.Matrix4x4.Identity;

		public Vector3 up {
			get { return new Vector3 (rotation.M21, rotation.M22, rotation.M23); }
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			Num.Vector3 forward = Num.Vector3.Normalize (new Num.Vector3 (d.x, d.y, d.z));
			Num.Vector3 right = Num.Vector3.Normalize (Num.Vector3.Cross (Num.Vector3.UnitY, forward));
			Num.Vector3 up = Num.Vector3.Cross (forward, right);
			rotation = new Num.Matrix4x4 (right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			float toRadians = MathF.PI / 180f;
			rotation = Num.Matrix4x4.CreateRotationZ (zAngle * toRadians) * Num.Matrix4x4.CreateRotationX (xAngle * toRadians)
				* Num.Matrix4x4.CreateRotationY (yAngle * toRadians) * rotation;
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject holder = GameObject.FindGameObjectWithTag ("MainCamera");
				return holder == null ? null : holder.components.OfType<Camera> ().FirstOrDefault ();
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})");
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Unity names the fields, as in x: and width:, but this stub prints bare numbers, which
		/// UiTests matches.
		/// </summary>
		public override string ToString () {
			return FormattableString.Invariant ($"({x}, {y}, {width}, {height})");
		}
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class ScriptableObject : Object {
	}

	public class SerializeField : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {
		}
	}

	// The renderer's stand-in.
	public static class GUI {
		public static void DrawTexture (Rect position, Texture2D image) {
			Console.WriteLine ("GUI draws a " + image.width + " x " + image.height + " texture at " + position);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed here, while Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogError (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}

		public static float value {
			// NextSingle never returns 1, while Unity's value can, its range being inclusive.
			get { return generator.NextSingle (); }
		}
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// The sound device's stand-in: it prints what it would sound and keeps the playing time.
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		float endTime;

		public bool isPlaying {
			get { return Time.time < endTime; }
		}

		public void Play () {
			Console.WriteLine ("AudioSource plays " + clip.name);
			endTime = Time.time + clip.length;
		}

		public void Stop () {
			endTime = Time.time;
		}

		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("AudioSource plays " + clip.name + " once over the music");
		}
	}

	// The Unity player's part, for the host: one call runs one frame.
	public static class Engine {
		/// <summary>
		/// Call lets a script's exception end the frame here, while Unity logs it and runs the
		/// remaining scripts.
		/// </summary>
		public static void Frame (float deltaTime) {
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = GameObject.all.Where (gameObject => gameObject.activeSelf)
				.SelectMany (gameObject => gameObject.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour behaviour in behaviours.Where (behaviour => !behaviour.started)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			behaviours.ForEach (behaviour => behaviour.Call ("Update"));
			behaviours.ForEach (behaviour => behaviour.CallDueRepeating ());
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, often
			// several times a frame.
			behaviours.ForEach (behaviour => behaviour.Call ("OnGUI"));
		}
	}
}
