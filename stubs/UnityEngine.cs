// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls,
// plus a few hooks (marked "Host hook") through which a host such as example/ plays the engine's
// part: it builds the scene, feeds time, touches, acceleration and clicks, calls Start, Update and
// OnGUI by name and resumes coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private static List<Object> scene = new List<Object>();
		public string name;

		public Object()
		{
			scene.Add(this);
		}

		public static implicit operator bool(Object exists)
		{
			return exists != null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return scene.OfType<T>().ToArray();
		}

		// Host hook: an empty scene, with no object and no running coroutine.
		public static void ClearScene()
		{
			scene.Clear();
			MonoBehaviour.running.Clear();
		}
	}

	public class GameObject : Object
	{
		private List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the named method on every script of this object, as the engine calls Start, Update
		// and OnGUI; a method that returns IEnumerator runs as a coroutine.
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>())
			{
				System.Reflection.MethodInfo method = script.GetType().GetMethod(methodName, Type.EmptyTypes);
				IEnumerator routine = method == null ? null : method.Invoke(script, null) as IEnumerator;
				if (routine != null) script.StartCoroutine(routine);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}

	public class Transform : Component
	{
		private List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 position;
		// The object's own axes in the world; a host turns the object by setting them.
		public Vector3 right = new Vector3(1, 0, 0);
		public Vector3 up = new Vector3(0, 1, 0);
		public Vector3 forward = new Vector3(0, 0, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform Find(string name)
		{
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}
	}

	public sealed class Coroutine
	{
		private IEnumerator routine;
		internal float resumeAt;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			if (!routine.MoveNext()) return false;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			return true;
		}
	}

	public class MonoBehaviour : Component
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			if (coroutine.Step()) running.Add(coroutine);
			return coroutine;
		}

		// Host hook: resumes each coroutine whose wait is over; true while any is still waiting.
		public static bool ResumeCoroutines()
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (coroutine.resumeAt <= Time.time && !coroutine.Step()) running.Remove(coroutine);
			}
			return running.Count > 0;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		// Host hook: the host advances it each frame.
		public static float time;
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static float value { get { return (float)generator.NextDouble(); } }

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float sqrMagnitude { get { return Dot(this, this); } }

		public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return a + (b - a) * t;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		// Host hook: the host sets the touches and the acceleration of each frame.
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration = new Vector3(0, 0, -1);

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 1280;
		public static float dpi = 160;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit
	{
		public float distance;
	}

	// An orthographic camera that looks along +z: one world unit is one pixel, and the screen's
	// lower left corner lies on the camera's position.
	public class Camera : Component
	{
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = transform.position + new Vector3(position.x, position.y, 0), direction = new Vector3(0, 0, 1) };
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position - transform.position;
		}
	}

	public class Collider : Component
	{
		// Host hook: the collider's box, centred on the object.
		public Vector3 size = new Vector3(1, 1, 1);

		// True when the ray passes through the collider's box within maxDistance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			Vector3 low = transform.position - size * 0.5f;
			Vector3 high = transform.position + size * 0.5f;
			float near = 0;
			float far = maxDistance;
			hitInfo = new RaycastHit();
			for (int i = 0; i < 3; i++)
			{
				if (ray.direction[i] == 0)
				{
					if (ray.origin[i] < low[i] || ray.origin[i] > high[i]) return false;
					continue;
				}
				float a = (low[i] - ray.origin[i]) / ray.direction[i];
				float b = (high[i] - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
				if (near > far) return false;
			}
			hitInfo.distance = near;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;

		// Nothing sleeps in this stand-in, so there is nothing to wake.
		public void WakeUp()
		{
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		// Host hook: told of every clip played.
		public Action<AudioClip> onPlayOneShot;

		public void PlayOneShot(AudioClip clip)
		{
			if (onPlayOneShot != null) onPlayOneShot(clip);
		}
	}

	public class AnimationState
	{
		public float normalizedTime;
		public float speed = 1;
	}

	public class Animation : Component
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		// Host hook: told of every clip played, where the host plays its curves and events.
		public Action<string> onPlay;

		public AnimationState this[string name] { get { return states[name]; } }

		// Host hook: the animation holds a clip of this name.
		public void AddClip(string newName)
		{
			states[newName] = new AnimationState();
		}

		public bool Play(string animation)
		{
			if (!states.ContainsKey(animation)) return false;
			if (onPlay != null) onPlay(animation);
			return true;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			normal.textColor = other.normal.textColor;
		}
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color backgroundColor = Color.white;
		// Host hook: what the OnGUI passes drew ("label", "box" or "button"), and a click, in GUI
		// points, that the first button under it takes.
		public static List<(string kind, Rect position, string text)> drawn = new List<(string kind, Rect position, string text)>();
		public static Vector2? click;

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add(("label", position, text));
		}

		public static void Box(Rect position, string text)
		{
			drawn.Add(("box", position, text));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add(("button", position, text));
			if (click == null || !position.Contains(click.Value)) return false;
			click = null;
			return true;
		}
	}
}
