// Stand-in for Unity's asset types (Texture, Texture2D, Sprite, Material, AudioClip) and their enums: values kept, nothing drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		/// <summary>
		/// A texture built without a size reports 100 by 100 here, while a Unity texture reports
		/// the size of its image.
		/// </summary>
		public int width { get; set; } = 100;
		public int height { get; set; } = 100;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
	}

	public class Sprite : Object
	{
		internal Sprite() : this(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100) { }
		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			this.texture = texture;
			this.rect = rect;
			this.pivot = pivot;
			this.pixelsPerUnit = pixelsPerUnit;
		}

		public Texture2D texture { get; }
		public Rect rect { get; }
		public Vector2 pivot { get; }
		public float pixelsPerUnit { get; }
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size);
			}
		}

		// pivot is given in 0..1 of the rect, as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite(texture, rect, pivot, pixelsPerUnit) { name = texture != null ? texture.name : "" };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Material() { }
		/// <summary>
		/// Only the name and the floats stored through SetFloat are copied, while Unity's copy
		/// constructor also takes the shader and every other property.
		/// </summary>
		public Material(Material source) { if (source != null) { name = source.name; floats = new Dictionary<string, float>(source.floats); } }
		/// <summary>
		/// The value is only stored and nothing is drawn with it, while in Unity SetFloat changes
		/// how the material renders.
		/// </summary>
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
	}
}
