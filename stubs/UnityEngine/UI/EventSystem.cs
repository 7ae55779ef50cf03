// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system's pointer-over-UI answer.
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; set; } = new EventSystem();

		// Nothing is laid out, so no pointer is ever over a UI element.
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
