// Stand-in for UnityEngine.Camera: an orthographic camera over the screen (1080x1920), its position at the screen's centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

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

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		// Screen pixels to world units; z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}
	}
}
