using System;
using UnityEngine;

public class AutoHide : MonoBehaviour 
{
    public System.Action _postEvent = null;

    //각종 애니메이션시 완료 이벤트 자동 호출시 넣어주면 됨
	public void OnAutoHide()
	{
        if (_postEvent != null)
        {
			_postEvent();
        }

		gameObject.SetActive (false);
	}
}
