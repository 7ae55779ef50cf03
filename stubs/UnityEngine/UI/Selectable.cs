// Stand-in for UnityEngine.UI selectables: Selectable, SpriteState, Button, InputField, Slider and Toggle.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;

		public SpriteState spriteState { get; set; }

		Graphic target;

		// Like Unity, a selectable without a target graphic takes its object's own graphic.
		public Graphic targetGraphic { get { return target != null ? target : (target = GetComponent<Graphic>()); } set { target = value; } }

		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		string value = "";

		public string text { get { return value; } set { this.value = value ?? ""; } }

		public Graphic placeholder { get; set; }

		public bool isFocused { get; private set; }

		public void ActivateInputField() { isFocused = true; }
	}

	public class Slider : Selectable
	{
		public float value { get; set; }
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}
}
