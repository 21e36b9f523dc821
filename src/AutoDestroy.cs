using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public System.Action _postEvent = null;

    //각종 애니메이션시 완료 이벤트 자동 호출시 넣어주면 됨
    public void OnAutoDestroy()
    {
        if (_postEvent != null)
        {
            _postEvent();
        }
        
        Destroy(gameObject);
    }
}
