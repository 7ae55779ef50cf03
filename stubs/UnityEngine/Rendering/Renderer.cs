// Stand-in for UnityEngine.Renderer and SpriteRenderer: drawing state kept, nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		Vector2? drawSize;

		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		// The drawn size: as set, else the sprite's own size.
		public Vector2 size
		{
			get { return drawSize ?? (sprite != null ? (Vector2)sprite.bounds.size : new Vector2(0, 0)); }
			set { drawSize = value; }
		}
	}
}
