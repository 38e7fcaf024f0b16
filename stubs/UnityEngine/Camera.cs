// Stand-in for Unity's Camera: keeps its settings and computes its projection for real
// (perspective or orthographic over its part of the Screen), so points and rays map between
// the world, the viewport and the screen as in Unity. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private float m_FieldOfView = 60f;
		private float m_Near = 0.3f;
		private float m_Far = 1000f;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;
		private float m_Depth;
		private int m_CullingMask = -1;
		private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		private RenderTexture m_TargetTexture;
		private TransparencySortMode m_TransparencySortMode;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				for (int i = 0; i < cameras.Length; i++)
				{
					if (cameras[i].gameObject.tag == "MainCamera")
					{
						return cameras[i];
					}
				}
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		/// <summary>The enabled cameras on active objects, lowest depth first.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy)
					{
						list.Add(c);
					}
				}
				list.Sort(delegate(Camera a, Camera b) { return a.m_Depth.CompareTo(b.m_Depth); });
				return list.ToArray();
			}
		}

		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		public float near
		{
			get { return m_Near; }
			set { m_Near = value; }
		}

		public float far
		{
			get { return m_Far; }
			set { m_Far = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public int cullingMask
		{
			get { return m_CullingMask; }
			set { m_CullingMask = value; }
		}

		public CameraClearFlags clearFlags
		{
			get { return m_ClearFlags; }
			set { m_ClearFlags = value; }
		}

		public Color backgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}

		public TransparencySortMode transparencySortMode
		{
			get { return m_TransparencySortMode; }
			set { m_TransparencySortMode = value; }
		}

		public RenderTexture targetTexture
		{
			get { return m_TargetTexture; }
			set { m_TargetTexture = value; }
		}

		/// <summary>Width over height of the pixel rect.</summary>
		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		private float TargetWidth
		{
			get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
		}

		private float TargetHeight
		{
			get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
		}

		/// <summary>The part of the target in pixels.</summary>
		public Rect pixelRect
		{
			get
			{
				float w = TargetWidth;
				float h = TargetHeight;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
			set
			{
				float w = TargetWidth;
				float h = TargetHeight;
				m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		/// <summary>Takes the other camera's settings, position, rotation and layer.</summary>
		public void CopyFrom(Camera other)
		{
			m_FieldOfView = other.m_FieldOfView;
			m_Near = other.m_Near;
			m_Far = other.m_Far;
			m_Orthographic = other.m_Orthographic;
			m_OrthographicSize = other.m_OrthographicSize;
			m_Depth = other.m_Depth;
			m_CullingMask = other.m_CullingMask;
			m_ClearFlags = other.m_ClearFlags;
			m_BackgroundColor = other.m_BackgroundColor;
			m_Rect = other.m_Rect;
			m_TargetTexture = other.m_TargetTexture;
			m_TransparencySortMode = other.m_TransparencySortMode;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		// Half the view's height and width at one unit (perspective) or in all (orthographic).
		private Vector2 HalfExtent
		{
			get
			{
				float halfHeight = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(halfHeight * aspect, halfHeight);
			}
		}

		/// <summary>x and y from 0 to 1 across the view, z the distance ahead of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtent;
			float scale = m_Orthographic ? 1f : local.z;
			if (scale == 0f)
			{
				scale = Mathf.Epsilon;
			}
			return new Vector3(
				(local.x / (half.x * scale) + 1f) * 0.5f,
				(local.y / (half.y * scale) + 1f) * 0.5f,
				local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent;
			float scale = m_Orthographic ? 1f : position.z;
			Vector3 local = new Vector3(
				(position.x * 2f - 1f) * half.x * scale,
				(position.y * 2f - 1f) * half.y * scale,
				position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>From the near plane through the point, away from the camera.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
			Vector3 direction = m_Orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
