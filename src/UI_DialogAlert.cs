/// <summary>
/// Alert dialog that looks up its text by dialog id and puts the table's yes-button text key on the
/// label beside its single button.
/// </summary>
public class UI_DialogAlert : UI_DialogBase
{
	public void Init(string dialogId, System.Action closeCallback = null, params object[] param)
	{
		_dialogId = dialogId;
		_closeCallback = closeCallback;
		_dialogData = TableManager._dialogTable.GetDataFromId(dialogId);
		if (_dialogData != null)
		{
			_noButton.transform.parent.GetComponentInChildren<UILocalize>().key = _dialogData.yesButtonText;
		}
		SetText(param);
	}
}
