// Stand-in for UnityEngine's plain components and assets (Unity 4 engine API): they hold their values; nothing is drawn, heard or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The first enabled camera on an active object tagged "MainCamera", else the first camera.
		public static Camera main
		{
			get
			{
				Object[] cameras = Object.FindObjectsOfType(typeof(Camera));
				foreach (Object o in cameras)
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				}
				// Unity gives null when no enabled camera is tagged MainCamera; this stub falls
				// back to the first camera.
				return cameras.Length > 0 ? (Camera)cameras[0] : null;
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;

		// A pinhole camera at the transform, looking along its forward axis; screen (0,0) is bottom left.
		private float Focal { get { return Screen.height * 0.5f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = p.z != 0f ? Focal / p.z : 0f;
			return new Vector3(Screen.width * 0.5f + p.x * f, Screen.height * 0.5f + p.y * f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float f = position.z / Focal;
			Vector3 p = new Vector3((position.x - Screen.width * 0.5f) * f, (position.y - Screen.height * 0.5f) * f, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}

	public class Renderer : Component
	{
		private Material[] m_Materials;

		public bool enabled { get; set; } = true;

		public Material material
		{
			// Unity makes a per-renderer copy of the material on first access; this stub returns
			// the stored material itself.
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		public Material[] materials
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
					m_Materials = new Material[] { new Material() };
				return m_Materials;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
		}
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Unity returns null for a shader name it cannot find; this stub makes a shader for
			// any name.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		private readonly int m_Width;
		private readonly Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			int i = y * m_Width + x;
			// Unity clamps or repeats coordinates outside the texture by its wrap mode; this stub
			// drops such writes.
			if (x >= 0 && x < m_Width && i >= 0 && i < m_Pixels.Length)
				m_Pixels[i] = color;
		}

		public void Apply()
		{
		}
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
	}

	public sealed class AudioListener : Behaviour
	{
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause; Unity also clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public sealed class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// Unity gives null for a state name with no clip; this stub makes a state for any
				// name.
				if (!m_States.TryGetValue(name, out s))
					m_States[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public sealed class AnimationState
	{
		internal AnimationState()
		{
		}

		public float speed { get; set; } = 1f;
	}

	// The game builds no keys, so the curve is flat at 0.
	public sealed class AnimationCurve
	{
		public float Evaluate(float time) { return 0f; }
	}

	public enum ForceMode
	{
		Impulse = 1,
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public Vector3 centerOfMass { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		public void AddRelativeForce(Vector3 force) { }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// A unit box at the object, scaled by the transform chain (Unity's default box collider).
		public Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent)
					size = Vector3.Scale(size, t.localScale);
				return new Bounds(transform.position, size);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			// Never hits, unlike Unity, which tests the ray against the collider.
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public struct WheelHit
	{
		public float forwardSlip { get; set; }
		public float sidewaysSlip { get; set; }
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip { get; set; }
		public float extremumValue { get; set; }
		public float asymptoteSlip { get; set; }
		public float asymptoteValue { get; set; }
		public float stiffness { get; set; }
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public sealed class WheelCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.1f;
		public JointSpring suspensionSpring { get; set; }
		public WheelFrictionCurve forwardFriction { get; set; }
		public WheelFrictionCurve sidewaysFriction { get; set; }
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public bool isGrounded { get { return false; } }
		public float rpm { get { return 0f; } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = default(WheelHit);
			return false;
		}
	}

	public class Joint : Component
	{
	}

	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Free = 2,
	}

	public sealed class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
	}

	public class Collision
	{
	}

	public class ParticleEmitter : Component
	{
	}

	public sealed class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public sealed class GUIStyle
	{
		public GUIStyle()
		{
		}

		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public enum EventType
	{
		Repaint = 7
	}

	// The GUI event OnGUI is handling: the engine loop draws once a frame, so it is always a repaint.
	public sealed class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }
	}

	public static class GUI
	{
		public static int depth { get; set; }

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
		}
	}

	public sealed class NetworkView : Behaviour
	{
		/// <summary>
		/// Always true here; in Unity it is true only for a view this machine owns.
		/// </summary>
		public bool isMine { get { return true; } }
	}

	public struct NetworkMessageInfo
	{
	}
}
