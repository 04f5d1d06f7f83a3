// Part of the engine stand-in (not Unity): Camera, projecting between world, viewport and screen from its pose and Screen.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Camera, this one has no near or far clip planes and no projection matrix;
	/// only the projections below exist.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		float aspectSet;
		public float aspect { get => aspectSet > 0 ? aspectSet : (float)pixelWidth / pixelHeight; set => aspectSet = value; }
		public int pixelWidth => Math.Max(1, (int)(Screen.width * rect.width));
		public int pixelHeight => Math.Max(1, (int)(Screen.height * rect.height));
		public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);

		// Half size of the view at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half(float z) { float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return new Vector2(h * aspect, h); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(c.z);
			if (h.y == 0) h = new Vector2(1e-6f, 1e-6f);
			return new Vector3(0.5f + c.x / h.x * 0.5f, 0.5f + c.y / h.y * 0.5f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
	}
}
