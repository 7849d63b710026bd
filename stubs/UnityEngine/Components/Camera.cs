// Plain stand-in for UnityEngine.Camera (Unity engine stand-in): Camera.main and a plain orthographic
// world/screen mapping along the camera's axes. Nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		private Rect _rect = new Rect(0f, 0f, 1f, 1f);

		public Rect rect { get { return _rect; } set { _rect = value; } }

		// The first active, enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects)
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera")
						continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		private static float Aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		/// <summary>
		/// Always an orthographic mapping over the whole screen: rect is ignored here, whereas
		/// Unity projects through the camera's own projection and viewport rect.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float sx = (local.x / (orthographicSize * Aspect) * 0.5f + 0.5f) * Screen.width;
			float sy = (local.y / orthographicSize * 0.5f + 0.5f) * Screen.height;
			return new Vector3(sx, sy, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float lx = (position.x / Screen.width - 0.5f) * 2f * orthographicSize * Aspect;
			float ly = (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
			return transform.position + transform.rotation * new Vector3(lx, ly, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}
	}
}
