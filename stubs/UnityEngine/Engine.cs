// Stand-in of the UnityEngine classes the game calls: logging, screen and quality settings, the scene's
// camera and the playfield's box collider (the mouse ray), meshes and audio. Nothing is rendered or heard;
// the host (examples/Host) builds these objects as a Unity scene would.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static bool lockCursor;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Application
	{
		public static bool quit;	// set by Quit: the host ends its loop
		public static void Quit() { quit = true; }
	}

	public class MonoBehaviour
	{
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	// An orthographic camera looking down +z: a screen pixel (origin bottom left) maps to world units around its position.
	public class Camera
	{
		public Vector3 position;
		public float orthographicSize = 5f;
		public int pixelWidth = 1280, pixelHeight = 720;

		public Ray ScreenPointToRay(Vector3 p)
		{
			float units = 2f * orthographicSize / pixelHeight;
			Vector3 o = new Vector3(position.x + (p.x - pixelWidth * 0.5f) * units, position.y + (p.y - pixelHeight * 0.5f) * units, position.z);
			return new Ray(o, new Vector3(0f, 0f, 1f));
		}
	}

	public class GameObject
	{
		public Camera camera;
	}

	public class BoxCollider
	{
		public Vector3 center, size;

		// Hits the box's near face (z = center.z - size.z / 2) for rays along +z, as the game's ray always is.
		public bool Raycast(Ray ray, out RaycastHit hit, float max_distance)
		{
			hit = new RaycastHit();
			float z = center.z - size.z * 0.5f;
			if (ray.direction.z <= 0f)
				return false;
			float t = (z - ray.origin.z) / ray.direction.z;
			if (t < 0f || t > max_distance)
				return false;
			Vector3 p = ray.origin + ray.direction * t;
			if (Math.Abs(p.x - center.x) > size.x * 0.5f || Math.Abs(p.y - center.y) > size.y * 0.5f)
				return false;
			hit.point = p;
			return true;
		}
	}

	public class Mesh
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public Color[] colors;
	}

	public class AudioLowPassFilter
	{
		public float cutoffFrequency = 22000f;
	}

	// A blank clip: a name and a length in seconds.
	public class AudioClip
	{
		public string name;
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Plays on the game's clock (Time.time); records what was heard instead of making a sound.
	public class AudioSource
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panStereo;
		public bool loop;
		public AudioClip last_heard;
		public int heard;
		bool playing;
		float start_time;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - start_time < clip.length); } }
		public void Play() { playing = true; start_time = Time.time; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip c, float volume_scale)
		{
			if (c != null && volume * volume_scale > 0f)
			{
				last_heard = c;
				heard++;
			}
		}
	}
}
