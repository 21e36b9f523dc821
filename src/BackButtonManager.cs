/*
 * Handles the Android back key in the lobby scene. It closes the first kind of open UI it finds,
 * checked in a fixed order, or opens an exit popup when nothing is open. Each finder locates the
 * UI root lazily and caches it, and Start loads the exit popup prefab once.
 */
using UnityEngine;

public class BackButtonManager : MonoSingleton<BackButtonManager>
{
    private UIRoot_Base _uiRoot;
    private GameObject _uiExitPopup;

    public void Initialize()
    {
    }

	// Use this for initialization
	private void Start ()
    {
        _uiExitPopup = Resources.Load("Prefab/UI/UI_ExitPopup") as GameObject;
	}
	
	// Update is called once per frame
	private void Update ()
    {
	    // 안드로이드 백버튼 동작
        if (MonoSingleton<ExtSceneManager>.Instance.CurrentSceneType == SCENE_TYPE.LobbyScene)
        {
            // One press closes one layer: first a dialog under the UI root, then the tutorial
            // object, then any object tagged Popup. Each branch returns, so later checks wait for
            // the next press.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Popup 이벤트 처리
                UI_DialogBase dialog = FindDialog();
                if (dialog != null)
                {
                    dialog.OnClose();
                    return;
                }

                // PlayGuidePopup이 있으면,
                GameObject obj = FindPlayGuidePopup();
                if (obj != null)
                {
                    Destroy(obj);
                    return;
                }

                // 기타 Popup이 있으면,
                obj = FindPopup();
                if (obj != null)
                {
                    UI_Base ubase = obj.GetComponent<UI_Base>();
                    // Tagged popups without UI_Base are only deactivated; those with it close
                    // through their own Close.
                    if (ubase == null)
                    {
                        obj.SetActive(false);
                    }
                    else
                    {
                        ubase.Close();
                    }
                    return;
                }

                // 종료 Popup이 없으면,
                ShowExitPopup();
            }
        }
	}

    public GameObject FindPopup()
    {
        if (_uiRoot == null)
        {
            _uiRoot = FindObjectOfType<UIRoot_Base>();
        }

        if (GameObject.FindGameObjectWithTag("Popup") != null)
        {
            return GameObject.FindGameObjectWithTag("Popup");
        }

        return null;
    }

    public UI_DialogBase FindDialog()
    {
        if (_uiRoot == null)
        {
            _uiRoot = FindObjectOfType<UIRoot_Base>();
        }
        // Assumes a UIRoot_Base exists in the scene. Returns the first UI_DialogBase on the root
        // or its children.
        return _uiRoot.GetComponentInChildren<UI_DialogBase>();
    }

    public GameObject FindPlayGuidePopup()
    {
        return GameObject.Find("UI_Tutorial");
    }

    private void ShowExitPopup()
    {
        if (_uiRoot == null)
        {
            _uiRoot = FindObjectOfType<UIRoot_Base>();
        }
        // Instantiates the exit prefab loaded in Start under the root's first child.
        NGUITools.AddChild(_uiRoot.transform.GetChild(0).gameObject, _uiExitPopup);
    }
}
