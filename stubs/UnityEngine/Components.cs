// Stand-in for the Unity engine's built-in components (UnityEngine and UnityEngine.UI). Those that
// would draw or play keep their state and draw or play nothing.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox }

	public enum ForceMode2D { Impulse }

	// A portrait phone's camera: 720 x 1280 pixels, orthographic with size 5.
	public class Camera : Behaviour
	{
		private const float orthographicSize = 5f;

		public CameraClearFlags clearFlags;
		public Color backgroundColor;

		public int pixelWidth => 720;
		public int pixelHeight => 1280;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * pixelWidth / pixelHeight;
			Vector3 camera = transform.position;
			return new Vector3(camera.x + (position.x * 2f - 1f) * halfWidth, camera.y + (position.y * 2f - 1f) * halfHeight, camera.z + position.z);
		}
	}

	public class Sprite : Object
	{
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Material material = new Material();
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	// No physics simulation: an impulse is kept as the body's velocity and nothing more.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity = force;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		// Boxes are centred on their object's position, sized by size times the object's scale.
		internal bool overlaps(BoxCollider2D other)
		{
			Transform a = transform;
			Transform b = other.transform;
			float halfWidths = (size.x * System.Math.Abs(a.localScale.x) + other.size.x * System.Math.Abs(b.localScale.x)) / 2f;
			float halfHeights = (size.y * System.Math.Abs(a.localScale.y) + other.size.y * System.Math.Abs(b.localScale.y)) / 2f;
			return System.Math.Abs(a.position.x - b.position.x) < halfWidths && System.Math.Abs(a.position.y - b.position.y) < halfHeights;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement
{
}
