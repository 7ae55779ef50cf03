// Stand-in for EasyMobile's RatingDialogContent: the texts of the store rating dialog.
namespace EasyMobile
{
	public class RatingDialogContent
	{
		public string Title;
		public string Message;
		public string LowRatingMessage;
		public string HighRatingMessage;
		public string PostponeButtonText;
		public string RefuseButtonText;
		public string RateButtonText;
		public string FeedbackButtonText;

		/// <summary>
		/// cancelButtonText is dropped, so this stub keeps no cancel text, unlike EasyMobile's
		/// class.
		/// </summary>
		public RatingDialogContent(string title, string message, string lowRatingMessage, string highRatingMessage, string postponeButtonText, string refuseButtonText, string rateButtonText, string cancelButtonText, string feedbackButtonText)
		{
			Title = title;
			Message = message;
			LowRatingMessage = lowRatingMessage;
			HighRatingMessage = highRatingMessage;
			PostponeButtonText = postponeButtonText;
			RefuseButtonText = refuseButtonText;
			RateButtonText = rateButtonText;
			FeedbackButtonText = feedbackButtonText;
		}
	}
}
