// Stand-in for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image and Text.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Material mat;

		public Color color { get; set; } = Color.white;

		// Like Unity, a graphic without its own material answers a shared default one.
		public virtual Material material { get { return mat ?? (defaultMaterial ??= new Material()); } set { mat = value; } }
		static Material defaultMaterial;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		// Sizes the RectTransform to the sprite's pixel size.
		public void SetNativeSize()
		{
			RectTransform rt = transform as RectTransform;
			if (sprite == null || rt == null) return;
			rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Text : MaskableGraphic
	{
		string value = "";

		public string text { get { return value; } set { this.value = value ?? ""; } }

		public bool supportRichText { get; set; } = true;
	}
}
