// Stand-in for Unity's Camera (orthographic only), Renderer and ParticleSystem.
namespace UnityEngine
{
	// Orthographic: orthographicSize is half the view height in world units, the view is centred on the camera
	// and looks along its forward; the width follows Screen.width / Screen.height.
	public class Camera : Behaviour
	{
		public float orthographicSize = 360f;

		// The enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					if (!go.inScene) continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Quaternion r = transform.rotation;
			return transform.position + r * new Vector3((v.x - 0.5f) * 2f * halfWidth, (v.y - 0.5f) * 2f * orthographicSize, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2f * halfWidth) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// From the screen point on the camera's plane, along its forward.
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.rotation * Vector3.forward);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren)
		{
			playing = true;
			if (!withChildren) return;
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) p.playing = true;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
