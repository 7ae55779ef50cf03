// Stand-in for EasyMobile's StoreReview: shows the rating dialog as a "RatingDialog" object with a button per answer; a click answers the callback and closes it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EasyMobile
{
	public static class StoreReview
	{
		public enum UserAction { Refuse, Postpone, Feedback, Rate }

		/// <summary>
		/// Unlike EasyMobile's dialog, there is no star rating step: LowRatingMessage and
		/// HighRatingMessage are never shown, and each button answers at once.
		/// </summary>
		public static void RequestRating(RatingDialogContent content, Action<UserAction> callback)
		{
			GameObject dialog = new GameObject("RatingDialog");
			AddText(dialog, "Title", content.Title);
			AddText(dialog, "Message", content.Message);
			AddButton(dialog, UserAction.Rate, content.RateButtonText, callback);
			AddButton(dialog, UserAction.Feedback, content.FeedbackButtonText, callback);
			AddButton(dialog, UserAction.Postpone, content.PostponeButtonText, callback);
			AddButton(dialog, UserAction.Refuse, content.RefuseButtonText, callback);
		}

		static GameObject AddText(GameObject dialog, string name, string text)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(dialog.transform, false);
			child.AddComponent<Text>().text = text;
			return child;
		}

		static void AddButton(GameObject dialog, UserAction action, string label, Action<UserAction> callback)
		{
			GameObject child = AddText(dialog, action.ToString(), label);
			child.AddComponent<Button>().onClick.AddListener(() =>
			{
				UnityEngine.Object.Destroy(dialog);
				if (callback != null) callback(action);
			});
		}
	}
}
