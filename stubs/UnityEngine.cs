// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, plus Engine,
// the host's side of the player loop. It runs frames on scaled game time and keeps GUI draws as a list of lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>();
		public bool active = true;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent("Rigidbody") as Rigidbody; } }
		public AudioSource audio { get { return GetComponent("AudioSource") as AudioSource; } }

		public virtual Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public virtual T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			foreach (var field in typeof(T).GetFields())
				if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null) field.SetValue(component, new GUIStyle());
			components.Add(component);
			return component;
		}

		public virtual void SetActiveRecursively(bool state)
		{
			foreach (GameObject o in scene) if (o.transform.IsChildOf(transform)) o.active = state;
		}

		public static GameObject Find(string path)
		{
			return scene.Find(o => o.active && ("/" + o.transform.Path()).EndsWith("/" + path));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public virtual Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 position, forward = new Vector3(0, 0, 1);

		public virtual void LookAt(Vector3 point)
		{
			forward = (point - position).normalized;
		}

		public virtual bool IsChildOf(Transform other)
		{
			return this == other || (parent != null && parent.IsChildOf(other));
		}

		public virtual string Path()
		{
			return parent == null ? gameObject.name : parent.Path() + "/" + gameObject.name;
		}
	}

	public class MonoBehaviour : Component
	{
		public bool started;

		public virtual void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(routine);
		}

		public virtual void Invoke(string method, float time)
		{
			Engine.timers.Add(Tuple.Create((Component)this, method, Time.time + time));
		}
	}

	/// <summary>
	/// Unlike Unity's Rigidbody, this has no gravity, mass or collisions: Engine.Frame only moves
	/// an active object by velocity times frame time.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// Prints the clip's name where Unity would play the clip.
		/// </summary>
		public virtual void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class AudioListener
	{
		public static bool pause;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Resources
	{
		public static Object Load(string path)
		{
			// Unlike Unity, which loads any asset type from built Resources, this gives a
			// Texture2D only when a matching .png lies in a Resources folder beside the program,
			// else null.
			return File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture2D { name = path } : null;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x; this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude == 0 ? this : this * (1 / magnitude); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0#}, {1:0.0#}, {2:0.0#})", x, y, z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
		public static Color cyan = new Color { g = 1, b = 1, a = 1 };
		public static Color black = new Color { a = 1 };
	}

	public struct Matrix4x4
	{
		public float angle;
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix;
		static Stack<Vector2> groups = new Stack<Vector2>();

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = Offset();
			groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup()
		{
			groups.Pop();
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("texture " + (image == null ? "none" : image.name), position);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("label \"" + text + "\"", position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			// Unlike Unity, which reports a click released over the button, this is true during
			// any OnGUI of the frame whose Engine.click lies in the on-screen rect.
			Rect onScreen = Draw("button " + (style.normal.background == null ? text : style.normal.background.name), position);
			return Engine.click.HasValue && onScreen.Contains(Engine.click.Value);
		}

		static Vector2 Offset()
		{
			return groups.Count == 0 ? new Vector2() : groups.Peek();
		}

		static Rect Draw(string what, Rect position)
		{
			Rect onScreen = new Rect(Offset().x + position.x, Offset().y + position.y, position.width, position.height);
			Engine.draws.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:0.#},{2:0.#} {3:0.#}x{4:0.#}", what, onScreen.x, onScreen.y, onScreen.width, onScreen.height)
				+ (matrix.angle == 0 ? "" : string.Format(CultureInfo.InvariantCulture, " angle {0:0.#}", matrix.angle)));
			return onScreen;
		}
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			// The pivot is ignored and the angle only tags later draw lines; Unity rotates the GUI
			// matrix around the pivot.
			GUI.matrix.angle += angle;
		}
	}

	public class Screen
	{
		public static int width = 1280, height = 720;
	}

	public class Time
	{
		public static float time, timeScale = 1;
	}

	public enum TouchPhase { Began, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape }

	public class Input
	{
		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FileName()
		{
			return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		}

		/// <summary>
		/// Unlike Unity's platform storage, prefs are key=value lines in the file PLAYERPREFS
		/// names, or playerprefs.txt, read once on first use and written only by Save.
		/// </summary>
		static Dictionary<string, string> Prefs()
		{
			if (prefs == null)
				prefs = File.Exists(FileName()) ? File.ReadAllLines(FileName()).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			return prefs;
		}

		public static bool HasKey(string key)
		{
			return Prefs().ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(Prefs()[key]) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Prefs()[key] = value.ToString();
		}

		public static void SetString(string key, string value)
		{
			Prefs()[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(FileName(), Prefs().Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Application
	{
		public static int loadedLevel = -1;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Engine.levelToLoad = index;
		}
	}

	public class WWWForm
	{
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public virtual void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public virtual void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// WWW_SERVER, when set, takes the requests in place of the URL's host, keeping its path.
	public class WWW
	{
		static HttpClient client = new HttpClient();
		public string text, error;
		public Task request;

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).AbsolutePath;
			request = Post(url, form);
		}

		async Task Post(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public struct NetworkPlayer
	{
		public string ipAddress;
	}

	public class Network
	{
		public static NetworkPlayer player
		{
			get
			{
				var addresses = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address);
				var address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a));
				return new NetworkPlayer { ipAddress = address == null ? "0.0.0.0" : address.ToString() };
			}
		}
	}

	// The host's side of the player: one call of Frame runs one frame of 1/50 s game time times Time.timeScale.
	public class Engine
	{
		public static List<string> draws = new List<string>();
		public static Vector2? click;
		public static List<KeyCode> keys = new List<KeyCode>();
		public static List<Tuple<Component, string, float>> timers = new List<Tuple<Component, string, float>>();
		public static List<Tuple<IEnumerator, float>> routines = new List<Tuple<IEnumerator, float>>();
		public static int levelToLoad = -1;
		public static Action<int> levelLoader;

		public static void Frame()
		{
			float delta = 0.02f * Time.timeScale;
			Time.time += delta;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (GameObject o in GameObject.scene.Where(o => o.active && o.rigidbody != null)) o.transform.position += o.rigidbody.velocity * delta;
			foreach (MonoBehaviour b in Behaviours()) if (b.gameObject.active) Send(b, "Update");
			foreach (var routine in routines.ToArray()) if (routine.Item2 <= Time.time)
			{
				routines.Remove(routine);
				// A yielded WWW blocks the whole frame here until its request ends; Unity resumes
				// the coroutine on a later frame without blocking.
				if (routine.Item1.Current is WWW) ((WWW)routine.Item1.Current).request.Wait();
				Step(routine.Item1);
			}
			foreach (var timer in timers.ToArray()) if (timer.Item3 <= Time.time)
			{
				timers.Remove(timer);
				Send(timer.Item1, timer.Item2);
			}
			LeanTween.Update();
			foreach (MonoBehaviour b in Behaviours()) if (b.gameObject.active) Send(b, "LateUpdate");
			draws.Clear();
			// OnGUI runs once a frame here, whereas Unity may call it several times a frame, once
			// per event.
			foreach (MonoBehaviour b in Behaviours()) if (b.gameObject.active)
			{
				GUI.matrix = new Matrix4x4();
				Send(b, "OnGUI");
			}
			click = null;
			keys.Clear();
			Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
			if (levelToLoad >= 0)
			{
				int level = levelToLoad;
				levelToLoad = -1;
				Clear();
				levelLoader(level);
			}
		}

		// An object's collider enters the trigger of an active object.
		public static void Trigger(GameObject target, Collider other)
		{
			if (target.active) foreach (Component c in target.components.ToArray()) Send(c, "OnTriggerEnter", other);
		}

		public static void Clear()
		{
			GameObject.scene.Clear();
			timers.Clear();
			routines.Clear();
			LeanTween.tweens.Clear();
		}

		public static void Step(IEnumerator routine)
		{
			try
			{
				if (!routine.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add(Tuple.Create(routine, Time.time + (wait == null ? 0 : wait.seconds)));
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Send(Component c, string method, params object[] args)
		{
			// Type.GetMethod by name finds public methods only, so unlike Unity a private Start,
			// Update or OnGUI is never called.
			var m = c.GetType().GetMethod(method);
			if (m != null) m.Invoke(c, args);
		}
	}
}
