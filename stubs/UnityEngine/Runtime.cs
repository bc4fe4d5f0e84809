// Stand-in for the rest of the Unity engine that the scripts touch (log, screen, platform, camera, renderer,
// sound, particles, editor attributes), which no registry serves. There is no display, speaker or browser:
// what they would show or play is written to standard output.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
		WebGLPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url)
		{
			Console.WriteLine("open URL: " + url);
		}
	}

	/// <summary>An orthographic camera looking along z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get { return FindObjectOfType(typeof(Camera)) as Camera; }
		}

		private float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
				c.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width * 0.5f,
				(position.y - c.y) / UnitsPerPixel + Screen.height * 0.5f, position.z - c.z);
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds { get; set; }
	}

	/// <summary>A named blank placeholder: there is no sound data.</summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;

		public void Play()
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} at pitch {1:0.00}", clip.name, pitch));
		}
	}

	/// <summary>Starts, writing its object's name and place, and is alive until its duration, set by the scene, has passed.</summary>
	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 1f;
		private float startTime;

		private void Awake()
		{
			startTime = Time.time;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "particles: {0} at ({1:0.00}, {2:0.00})", gameObject.name, transform.position.x, transform.position.y));
		}

		public bool IsAlive()
		{
			return Time.time - startTime < duration;
		}
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName)
		{
		}
	}
}
