/*
 * Opens and closes a UI panel by playing its position tween forward or in reverse. When the
 * reverse tween finishes, the object is deactivated. Subclasses hook into DoOpen and DoClose.
 */
using UnityEngine;

public class UI_Base : MonoBehaviour
{
	public TweenPosition _tweenPosition;

	private bool _isOpen;

	public void Start()
	{
		if (_tweenPosition != null)
		{
			_tweenPosition.AddOnFinished(OnTweenPositionEnd);
		}
	}

	public void Open()
	{
		gameObject.SetActive(true);
		_isOpen = true;
		_tweenPosition.PlayForward();
		DoOpen();
	}

	public void Close()
	{
		_isOpen = false;
		_tweenPosition.PlayReverse();
		DoClose();
	}

	public void OnTweenPositionEnd()
	{
		// The same tween end callback fires after opening, so the open flag decides whether to
		// hide the panel.
		if (!_isOpen)
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void DoOpen()
	{
	}

	protected virtual void DoClose()
	{
	}
}
