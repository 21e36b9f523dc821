/*
 * Alert dialog that looks up its text by dialog id and destroys itself two seconds after Start,
 * whether or not it is closed.
 */
using System.Collections;
using UnityEngine;

public class UI_DialogAlert2 : UI_DialogBase
{
	public void Init(string dialogId, System.Action closeCallback = null, params object[] param)
	{
		_dialogId = dialogId;
		_closeCallback = closeCallback;
		_dialogData = TableManager._dialogTable.GetDataFromId(dialogId);
		SetText(param);
	}

	private void Start()
	{
		StartCoroutine(AutoDestroy());
	}

	private IEnumerator AutoDestroy()
	{
		// Destruction here skips OnClose, so the close callback does not run.
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
}
