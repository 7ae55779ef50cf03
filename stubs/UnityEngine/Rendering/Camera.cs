// Stand-in for UnityEngine.Camera: an orthographic camera over the screen (1080x1920), its position at the screen's centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// The active camera tagged MainCamera, else any camera, else a new placeholder "Main Camera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				Camera any = Object.FindObjectOfType<Camera>();
				if (any != null) return any;
				GameObject made = EngineHost.NewPlaceholder("Main Camera");
				made.tag = "MainCamera";
				made.transform.position = new Vector3(0, 0, -10);
				return made.AddComponent<Camera>();
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / pixelHeight; } }

		// Screen pixels to world units; z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - c.y) / UnitsPerPixel + pixelHeight / 2f, position.z - c.z);
		}
	}
}
