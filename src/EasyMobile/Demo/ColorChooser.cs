/*
 * Broadcasts the attached Image's color through the static colorSelected event whenever this
 * object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EasyMobile.Demo
{
	[RequireComponent(typeof(Image))]
	[RequireComponent(typeof(Button))]
	public class ColorChooser : MonoBehaviour 
	{
		/// <summary>
		/// The empty initial delegate lets SelectColor invoke the event even with no subscribers.
		/// </summary>
		public static event System.Action<Color> colorSelected = delegate{};

		Image imgComp;
		Button btnComp;
        
        void Start()
		{
			imgComp = GetComponent<Image>();
			btnComp = GetComponent<Button>();
			btnComp.onClick.AddListener(SelectColor);
        }
        
        public void SelectColor()
		{
            colorSelected (imgComp.color);
		}
	}
}
