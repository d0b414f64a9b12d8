// Stand-in for Unity's animation, audio, camera, rendering and quality components: they keep the state the scripts set and read, and draw nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length = 1;
	}

	public class AnimationState {
		public string name;
		public float speed = 1;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		private List<AnimationState> states = new List<AnimationState>();
		private string playing;

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, clip = clip }); }
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool Play(string name) {
			if (this[name] == null) return false;
			playing = name;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return playing != null && playing == name; }
		public bool isPlaying { get { return playing != null; } }

		internal override Component CloneTo(GameObject owner) {
			Animation a = (Animation)base.CloneTo(owner);
			a.states = states.ConvertAll(s => new AnimationState { name = s.name, speed = s.speed, clip = s.clip });
			return a;
		}
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		private bool playing;
		private float startedAt;

		public void Play() {
			playing = true;
			startedAt = Time.time;
		}
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
	}

	public class Camera : Behaviour {
		public float[] layerCullDistances = new float[32];

		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public bool isVisible { get { return enabled && gameObject.InWorld && gameObject.activeInHierarchy; } }
	}

	public class Terrain : Behaviour {
		public bool drawTreesAndFoliage = true;
		public float detailObjectDensity = 1;
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
	}

	public class Sprite : Object {}

	public static class RenderSettings {
		public static bool fog;
	}

	public static class QualitySettings {
		private static int level;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
	}
}
