// Stand-in for the Unity engine (UnityEngine.dll and UnityEngine.UI.dll): the built-in components the
// scripts use. Plain: they keep their state; nothing is drawn and no sound is output.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// 再生中はクリップの長さだけ（ループなら止めるまで）続く
	public class AudioSource : Behaviour
	{
		double startTime;
		bool playing;

		public AudioClip clip;
		public bool loop;
		public bool mute;

		public bool isPlaying {
			get {
				if (!playing || clip == null) return false;
				return loop || Time.time < startTime + clip.length;
			}
		}
		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public TextAnchor anchor;
		public int fontSize;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class BoxCollider2D : Behaviour { }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// In this stub isPlaying stays true once played, unlike Unity, where a non-looping system
		/// stops when it finishes.
		/// </summary>
		public void Play() { playing = true; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
