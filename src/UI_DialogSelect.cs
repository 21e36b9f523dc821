/*
 * Yes/no dialog that labels its two buttons from the dialog table and runs the matching callback
 * on click before destroying itself.
 */
using System;
using Custom;
using UnityEngine;

public class UI_DialogSelect : UI_DialogBase
{
	public UIButton _yesButton;

	protected Action _yesCallback;

	protected Action _noCallback;

	public UILabel _yesLabel;

	public UILabel _noLabel;

	public void Init(string dialogId, Action yesCallback, Action noCallback, params object[] param)
	{
		_dialogId = dialogId;
		_yesCallback = yesCallback;
		_noCallback = noCallback;
		_dialogData = TableManager._dialogTable.GetDataFromId(dialogId);
		if (_dialogData != null)
		{
			// When the table gives "right" for yesPosition, ignoring case, the left/right roles
			// swap. _yesButton then shows the no text and runs the no callback, while _noButton
			// shows the yes text and runs the yes callback.
			if (_dialogData.yesPosition.Equals("right", StringComparison.OrdinalIgnoreCase))
			{
				_yesButton.transform.parent.GetComponentInChildren<UILocalize>().key = _dialogData.noButtonText;
				_noButton.transform.parent.GetComponentInChildren<UILocalize>().key = _dialogData.yesButtonText;
				_yesCallback = noCallback;
				_noCallback = yesCallback;
			}
			else
			{
				_yesButton.transform.parent.GetComponentInChildren<UILocalize>().key = _dialogData.yesButtonText;
				_noButton.transform.parent.GetComponentInChildren<UILocalize>().key = _dialogData.noButtonText;
				_yesCallback = yesCallback;
				_noCallback = noCallback;
			}
		}
		else
		{
			// Without table data, button labels keep their prefab keys and callbacks are not
			// swapped.
			_yesCallback = yesCallback;
			_noCallback = noCallback;
		}
		SetText(param);
	}

	public void OnClick_Yes()
	{
		if (_yesCallback != null)
		{
			_yesCallback();
		}
		// The dialog is destroyed even when no callback was given.
		Destroy(gameObject);
	}

	public void OnClick_No()
	{
		if (_noCallback != null)
		{
			_noCallback();
		}
		Destroy(gameObject);
	}
}
