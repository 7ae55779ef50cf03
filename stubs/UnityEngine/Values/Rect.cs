// Stand-in for UnityEngine.Rect and Bounds: a 2D rectangle (corner and size) and a 3D box (centre and size).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 position { get { return new Vector2(x, y); } }
		public Vector2 size { get { return new Vector2(width, height); } }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }

		/// <summary>
		/// For a negative width or height these pick the lower and upper edge, so Contains accepts
		/// inverted rects; in Unity xMin is x and xMax is x + width.
		/// </summary>
		public float xMin { get { return Mathf.Min(x, x + width); } }
		public float xMax { get { return Mathf.Max(x, x + width); } }
		public float yMin { get { return Mathf.Min(y, y + height); } }
		public float yMax { get { return Mathf.Max(y, y + height); } }

		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}
