/*
 * Base for UI roots. InitComponents caches the child camera, the UICamera and an optional
 * Camera/UI_Waiting child, and ShowWaitingUI turns that waiting overlay on or off.
 */
using UnityEngine;

public class UIRoot_Base : UpdatableMonoBehaviour
{
    public BaseScene _sceneOwner;

    public Camera _camera = null;
    public UICamera _uiCamera = null;

    private GameObject _uiWaiting = null;

    protected virtual void InitComponents()
    {
        _camera = GetComponentInChildren<Camera>(true);
        _uiCamera = GetComponentInChildren<UICamera>(true);

        Transform getTransform = transform.Find("Camera/UI_Waiting");

        if(getTransform != null)
        {
            _uiWaiting = getTransform.gameObject;
        }
    }

    /// <summary>
    /// Creates the overlay from the Prefabs/UI/UI_Waiting resource under the scene's UICamera, but
    /// only when InitComponents found none, so repeated calls reuse one instance.
    /// </summary>
    private void SetUIWaiting()
    {
        if (_uiWaiting != null)
        {
            return;
        }

        _uiWaiting = NGUITools.AddChild(FindObjectOfType<UICamera>().gameObject, Resources.Load("Prefabs/UI/UI_Waiting") as GameObject);
    }

    public void ShowWaitingUI(bool enable)
    {
        SetUIWaiting();
        _uiWaiting.SetActive(enable);
    }
}
