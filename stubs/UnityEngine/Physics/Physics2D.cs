// Stand-in for UnityEngine.Physics2D, RaycastHit2D and Collision2D: box queries over live colliders and host-delivered contacts.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collision2D(GameObject other, Collider2D otherCollider) { gameObject = other; collider = otherCollider; }
		public GameObject gameObject { get; private set; }
		public Collider2D collider { get; private set; }
	}

	public static class Physics2D
	{
		// The enabled colliders of active objects that the ray from origin along direction meets within
		// distance, nearest first; a zero direction asks what holds the point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			var hits = new List<RaycastHit2D>();
			float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
			Vector2 d = len > 0 ? new Vector2(direction.x / len, direction.y / len) : new Vector2(0, 0);
			foreach (GameObject root in EngineHost.Roots)
				foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
				{
					if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
					Bounds b = c.bounds;
					float enter = 0, exit = len > 0 ? distance : 0;
					if (Slab(origin.x, d.x, b.center.x, b.size.x, ref enter, ref exit) && Slab(origin.y, d.y, b.center.y, b.size.y, ref enter, ref exit))
						hits.Add(new RaycastHit2D { collider = c, distance = enter, point = new Vector2(origin.x + d.x * enter, origin.y + d.y * enter) });
				}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// Narrows [enter, exit] to where the ray lies within the box on one axis; false if that is empty.
		static bool Slab(float o, float d, float center, float size, ref float enter, ref float exit)
		{
			float min = center - size / 2, max = center + size / 2;
			if (d == 0) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			if (t1 > enter) enter = t1;
			if (t2 < exit) exit = t2;
			return enter <= exit;
		}

		// Host hook: a and b touch. If either collider is a trigger, each gets OnTriggerEnter2D with the
		// other's collider; otherwise, as after the solver, each body's motion into the other stops, then each
		// gets OnCollisionEnter2D about the other. As in Unity, no contact where either collider is disabled.
		public static void HostContact(GameObject a, GameObject b)
		{
			Collider2D ca = a.GetComponentInChildren<Collider2D>(), cb = b.GetComponentInChildren<Collider2D>();
			if ((ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return;
			if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger))
			{
				HostMessages.Send(a, "OnTriggerEnter2D", cb);
				HostMessages.Send(b, "OnTriggerEnter2D", ca);
			}
			else
			{
				Stop(a, ca, cb);
				Stop(b, cb, ca);
				HostMessages.Send(a, "OnCollisionEnter2D", new Collision2D(b, cb));
				HostMessages.Send(b, "OnCollisionEnter2D", new Collision2D(a, ca));
			}
		}

		// A body that meets the other's box from the side stops moving sideways into it; from above or
		// below, it stops moving up or down into it.
		static void Stop(GameObject go, Collider2D mine, Collider2D other)
		{
			Component[] bodies = go.GetComponents(typeof(Rigidbody2D));
			if (bodies.Length == 0 || mine == null || other == null) return;
			Rigidbody2D body = (Rigidbody2D)bodies[0];
			Bounds m = mine.bounds, o = other.bounds;
			float dx = o.center.x - m.center.x, dy = o.center.y - m.center.y;
			Vector2 v = body.velocity;
			if (Mathf.Abs(dx) * (m.size.y + o.size.y) > Mathf.Abs(dy) * (m.size.x + o.size.x)) { if (v.x * dx > 0) v.x = 0; }
			else if (v.y * dy > 0) v.y = 0;
			body.velocity = v;
		}
	}
}
