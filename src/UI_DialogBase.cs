/*
 * Shared dialog logic. Subclasses set the id, table data and close callback, then call SetText.
 * OnClose runs the callback and destroys the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

public class UI_DialogBase : MonoBehaviour
{
	public UILabel _messageLabel;

	public string _dialogId = string.Empty;

	public UIButton _noButton;

	public DialogData _dialogData;

	protected Action _closeCallback;

	public void SetText(params object[] args)
	{
		// With no table entry or no localization key, the raw dialog id is shown as the message.
		if (_dialogData == null || !Localization.Exists(_dialogData.description))
		{
			_messageLabel.text = _dialogId;
			return;
		}
		if (args != null && args.Length > 0)
		{
			// Arguments fill the localized text's placeholders through string.Format.
			_messageLabel.text = string.Format(Localization.Get(_dialogData.description, true), args);
		}
		else
		{
			_messageLabel.text = Localization.Get(_dialogData.description, true);
		}
		StartCoroutine(RefreshText());
	}

	private IEnumerator RefreshText()
	{
		// Waits a frame so the label reprocesses text after the new string is applied.
		yield return null;
		_messageLabel.ProcessText();
	}

	public virtual void OnClose()
	{
		if (_closeCallback != null)
		{
			_closeCallback();
		}
		Destroy(gameObject);
	}
}
