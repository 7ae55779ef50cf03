// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system's pointer-over-UI answer and selection.
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; set; } = new EventSystem();

		// Host hook: set true to report that the pointer is over a UI element.
		public bool pointerOverGameObject;

		public GameObject currentSelectedGameObject { get; private set; }

		public bool IsPointerOverGameObject(int pointerId) { return pointerOverGameObject; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}
