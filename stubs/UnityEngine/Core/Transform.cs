// Stand-in for UnityEngine.Transform and RectTransform: hierarchy with ordered children, local/world placement, rect layout values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get
			{
				// As in Unity, a destroyed object's place can no longer be read (code that kept a reference stops here).
				if (destroyed) throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
				return parentT == null ? localPos : parentT.TransformPoint(localPos);
			}
			// Only the position getter checks for destruction; in Unity every member of a
			// destroyed Transform throws MissingReferenceException.
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
			return parentT == null ? inParent : parentT.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
			return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			Siblings().Remove(Me());
			parentT = p;
			if (p != null) p.children.Add(this);
			else if (!go.asset && !go.destroyed) Engine.roots.Add(go);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActiveChanged(go, was);
		}

		IList Siblings() { return parentT != null ? (IList)parentT.children : Engine.roots; }
		object Me() { return parentT != null ? (object)this : go; }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
		/// throws UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public void SetAsLastSibling()
		{
			IList s = Siblings();
			if (!s.Contains(Me())) return;
			s.Remove(Me());
			s.Add(Me());
		}

		// A direct child by name, or a path "a/b"; under a placeholder a missing child is added blank.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = t.children.Find(c => c.go.name == part);
				if (next == null && t.go.placeholder && !t.go.destroyed) next = Placeholders.NewChild(t.go, part);
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// This iterates a copy taken at the start, so children added or removed during the loop
		/// are not seen; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	// Every object's transform. Anchors, pivot and size as in Unity; anchoredPosition is the pivot's offset from the anchors' point.
	public class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		Vector2 AnchorPoint()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x), r.y + r.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
		}

		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorPoint(); }
			set { Vector2 a = AnchorPoint(); localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
		}

		public Rect rect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				Vector2 ps = p == null ? Vector2.zero : p.rect.size;
				Vector2 size = new Vector2(sizeDelta.x + ps.x * (anchorMax.x - anchorMin.x), sizeDelta.y + ps.y * (anchorMax.y - anchorMin.y));
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}

	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
