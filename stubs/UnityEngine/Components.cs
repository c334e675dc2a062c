// Stand-in for the game engine's built-in components: renderers, colliders, bodies, audio, camera, GUI elements, particles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material materialField;
		/// <summary>
		/// A renderer with no material set gets a fresh white one here, while Unity's material
		/// getter returns the renderer's own copy of its shared material.
		/// </summary>
		public Material material { get { return materialField ?? (materialField = new Material()); } set { materialField = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// The base collider reports a zero-size box at its object's position, while Unity's
		/// Collider.bounds spans the collider's actual world-space shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Physics.Cast(this, ray, out hitInfo, distance, ~0); }
	}

	// The world box: the local box through the transform's rotation and scale, made axis-aligned.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.position, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	// No simulation: the host delivers collisions; the body keeps what the scripts set.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void Sleep() { velocity = Vector3.zero; }
		// Bodies move only as scripts set their velocity: there is no sleep to end.
		public void WakeUp() { }
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Collision(Collider collider, params ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;

		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// Nothing is heard: each play is recorded in EngineHost.Played.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing, paused;
		float startedAt, pausedAt;

		public bool isPlaying { get { return playing && !paused && (loop || Time.realtime - startedAt < clip.length); } }

		public void Play()
		{
			if (clip == null) return;
			startedAt = paused ? Time.realtime - (pausedAt - startedAt) : Time.realtime;
			playing = true;
			paused = false;
			EngineHost.Played.Add(new EngineHost.PlayedSound(this, clip, pitch, volume, false));
		}

		public void Pause()
		{
			if (!playing || paused) return;
			paused = true;
			pausedAt = Time.realtime;
		}

		public void Stop() { playing = paused = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { EngineHost.Played.Add(new EngineHost.PlayedSound(this, clip, pitch, volume * volumeScale, true)); }
	}

	// An orthographic camera looking along its forward axis, over the whole screen.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.LiveObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * halfWidth, (p.y / Screen.height * 2f - 1f) * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / halfWidth + 1f) / 2f * Screen.width, (local.y / orthographicSize + 1f) / 2f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward); }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;
		Material materialField;
		public Material material { get { return materialField ?? (materialField = new Material()); } set { materialField = value; } }
	}

	// Placed as the engine places GUI textures: position and scale in screen fractions.
	public class GUITexture : GUIElement
	{
		/// <summary>
		/// The camera argument is ignored and the box comes only from position and scale over the
		/// whole screen, while Unity also counts the texture's pixel inset and the camera's view.
		/// </summary>
		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			Rect r = new Rect(p.x * Screen.width - s.x * Screen.width / 2f, p.y * Screen.height - s.y * Screen.height / 2f, w, h);
			return r.Contains(screenPosition);
		}
	}

	public class GUIStyle { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = { Color.white, Color.white, Color.white, Color.white, Color.white };
	}
}
