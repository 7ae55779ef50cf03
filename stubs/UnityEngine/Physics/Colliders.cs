// Stand-in for UnityEngine 2D colliders (Collider2D, Box/Circle/Capsule/PolygonCollider2D): shapes kept as boxes, nothing simulated.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		// The shape's local box size; a plain or polygon collider counts as a unit box.
		protected virtual Vector2 LocalSize { get { return new Vector2(1, 1); } }

		// The world box: the object's position plus the scaled offset, with the scaled size.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				Vector2 size = LocalSize;
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
					new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		protected override Vector2 LocalSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		protected override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(0.5f, 1);
		protected override Vector2 LocalSize { get { return size; } }
	}

	public class PolygonCollider2D : Collider2D { }
}
