// Stand-in for UnityEngine.Camera, CameraClearFlags, RenderTexture, RenderTextureFormat and Graphics: camera state and
// the screen/world mapping (orthographic, or perspective by field of view) over Screen's size; rendering and blits do
// nothing. Camera.main is the first enabled camera tagged "MainCamera"; a scene without one gets a placeholder
// orthographic camera (the scenes are not written).
using System;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				// Unity returns null when no enabled camera is tagged "MainCamera"; this stub
				// instead builds and returns a new orthographic camera at z = -10.
				GameObject go = EngineLoop.CreatePlaceholder("Main Camera");
				go.tag = "MainCamera";
				go.transform.position = new Vector3(0f, 0f, -10f);
				Camera cam = go.AddComponent<Camera>();
				cam.orthographic = true;
				return cam;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192157f, 0.3019608f, 0.4745098f, 0f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		// Half height of the view in world units at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			float halfH = HalfHeight(position.z);
			float scale = pr.height > 0f ? halfH / (pr.height * 0.5f) : 0f;
			Vector3 local = new Vector3((position.x - pr.center.x) * scale, (position.y - pr.center.y) * scale, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect pr = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeight(local.z);
			float scale = halfH > 0f ? pr.height * 0.5f / halfH : 0f;
			return new Vector3(pr.center.x + local.x * scale, pr.center.y + local.y * scale, local.z);
		}

		public void RenderWithShader(Shader shader, string replacementTag) { }
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7,
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool autoGenerateMips { get; set; } = true;
		public bool useMipMap { get; set; }


		public bool Create() { return true; }
		public void Release() { }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			// Unity hands back a pooled texture when a released one fits; this stub makes a new
			// texture on every call, and ReleaseTemporary returns nothing to a pool.
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.Create();
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
				temp.Release();
		}
	}

	public sealed class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}
}
