// Stand-in for the Unity engine (a host program, not rebuilt; renderer, physics and audio device
// are not there): cameras, sprites, colliders, audio sources and clips, textures, the animator.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		/// <summary>Orthographic: the screen's height spans twice orthographicSize world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (p.x - Screen.width / 2f) * unit, at.y + (p.y - Screen.height / 2f) * unit, at.z + p.z);
		}
	}

	public class Renderer : Component { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }
	public class BoxCollider2D : Collider { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>No sound device: Play and Stop only change isPlaying.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Plays a state for clipLength seconds; a scene can give the clip an animation event,
	/// endEvent, a method fired through SendMessage when the clip ends. The default state plays on enable.</summary>
	public class Animator : Behaviour
	{
		public string state = "";
		public float clipLength = 1f;
		public string endEvent;
		float time;
		bool playing;

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			time = normalizedTime * clipLength;
			playing = true;
		}
		void OnEnable() { time = 0; playing = true; }
		void Update()
		{
			if (!playing) return;
			time += Time.deltaTime;
			if (time < clipLength) return;
			playing = false;
			if (!string.IsNullOrEmpty(endEvent)) gameObject.SendMessage(endEvent);
		}
	}
}
