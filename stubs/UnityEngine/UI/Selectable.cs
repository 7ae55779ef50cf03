// Stand-in for UnityEngine.UI selectables: Selectable, SpriteState, Button, InputField, Slider and Toggle.
using UnityEngine.Events;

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

		// There is no keyboard focus here, so selecting changes nothing.
		public virtual void Select() { }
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

		// The host types into the field directly (InputField.text), so there is no focus to take.
		public void ActivateInputField() { }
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
