/*
 * Creates alert, auto-closing alert and yes/no dialogs from prefabs in Resources. It parents each
 * one under the object holding the UICamera and passes the message, callbacks and format arguments
 * to that dialog's Init.
 */
using System;
using UnityEngine;

public static class UI_Dialog
{
	private static GameObject _alertPrefab = null;

	private static GameObject _alertPrefab2 = null;

	private static GameObject _selectPrefab = null;

	private static GameObject _parent = null;

	public static void CreateAlert(string message, Action closeCallback = null, params object[] param)
	{
		if (_alertPrefab == null)
		{
			// Each prefab is loaded on first use and cached in a static field for later calls.
			_alertPrefab = Resources.Load("Prefab/UI/Dialog/UI_DialogAlert") as GameObject;
		}
		if (_parent == null)
		{
			// The parent is looked up once and cached. A parent destroyed by a scene change
			// compares equal to null in Unity, so it is found again.
			_parent = UnityEngine.Object.FindObjectOfType<UICamera>().gameObject;
		}
		GameObject gameObject = NGUITools.AddChild(_parent, _alertPrefab);
		// Places the dialog at z -1000 relative to the camera object.
		gameObject.transform.localPosition = Vector3.back * 1000f;
		gameObject.GetComponent<UI_DialogAlert>().Init(message, closeCallback, param);
	}

	public static void CreateAlert_AutoDestroy(string message, Action closeCallback = null, params object[] param)
	{
		if (_alertPrefab2 == null)
		{
			_alertPrefab2 = Resources.Load("Prefab/UI/Dialog/UI_DialogAlert2") as GameObject;
		}
		if (_parent == null)
		{
			_parent = UnityEngine.Object.FindObjectOfType<UICamera>().gameObject;
		}
		// Uses the same parent and offset as the regular alert, but a separate prefab whose
		// component closes itself.
		GameObject gameObject = NGUITools.AddChild(_parent, _alertPrefab2);
		gameObject.transform.localPosition = Vector3.back * 1000f;
		gameObject.GetComponent<UI_DialogAlert2>().Init(message, closeCallback, param);
	}

	public static void CreateSelect(string message, Action yesCallback, Action noCallback, params object[] param)
	{
		if (_selectPrefab == null)
		{
			_selectPrefab = Resources.Load("Prefab/UI/Dialog/UI_DialogSelect") as GameObject;
		}
		if (_parent == null)
		{
			_parent = UnityEngine.Object.FindObjectOfType<UICamera>().gameObject;
		}
		// The yes and no callbacks are passed in order; UI_DialogSelect may swap them depending on
		// the dialog table.
		GameObject gameObject = NGUITools.AddChild(_parent, _selectPrefab);
		gameObject.transform.localPosition = Vector3.back * 1000f;
		gameObject.GetComponent<UI_DialogSelect>().Init(message, yesCallback, noCallback, param);
	}
}
