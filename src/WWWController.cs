using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One request to a web service. The caller runs both routines on its own MonoBehaviour: Load posts
/// the data and calls onOk with the answer's text or onError with the error; StartTimeOut gives up
/// after some seconds and calls onError with "timeout". Only the first of the two answers.
/// </summary>
public class WWWController
{
	bool finished = false;
	UnityAction<string> onError;
	bool handleDisconnectionManually = true;

	public IEnumerator StartTimeOut(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (!finished)
		{
			Fail("timeout");
		}
	}

	/// <summary>
	/// disableFeedbackFromServer keeps the answer out of the log. Unless handleDisconnectionManually
	/// is set, a failed request also tells the player there is no connection.
	/// </summary>
	public IEnumerator Load(string url, byte[] postData, Dictionary<string, string> headers, UnityAction<string> onOk, UnityAction<string> onError, bool disableFeedbackFromServer, bool handleDisconnectionManually)
	{
		this.onError = onError;
		this.handleDisconnectionManually = handleDisconnectionManually;

		WWW www = new WWW(url, postData, headers);
		yield return www;

		if (finished)
		{
			yield break;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Fail(www.error);
			yield break;
		}

		finished = true;
		if (!disableFeedbackFromServer)
		{
			Debug.Log("Answer from " + url + ": " + www.text);
		}
		if (onOk != null)
		{
			onOk(www.text);
		}
	}

	void Fail(string error)
	{
		finished = true;
		if (!handleDisconnectionManually)
		{
			ModalPanel notificationModal = ModalPanel.CreateI();
			notificationModal.NewChoice(new ModalPanelDetails
			{
				title = GameObjectTranslator.i18n("Popup.InternetRequired.Title"),
				question = GameObjectTranslator.i18n("Popup.InternetRequired.Text"),
				button1Details = new EventButtonDetails { buttonTitle = GameObjectTranslator.i18n("Word.Ok") }
			});
		}
		if (onError != null)
		{
			onError(error);
		}
	}
}
