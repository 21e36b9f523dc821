/*
 * Smoothly tracks the player's x position with the main camera while following is on, keeping
 * ahead of or behind the player depending on reverse mode. It also places and toggles a separate
 * render-texture camera for the game-over view.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public PlayerObject _playerObject;
    public UIRoot_InGame _uiRoot;
    public Transform _camera;
    public GameObject _renderTextureCamera;
    [HideInInspector] public Transform _playerTransform;

    bool _isFollow = false;
    bool _isReverse = false;

    float _movePosX = 0f;
    Vector3 _movePos = Vector3.zero;

    void Start ()
    {
        InGameManager.Instance._camManager = this;
        _playerTransform = _playerObject.transform;
    }

    void LateUpdate ()
    {
        if(_isFollow == true)
        {
            if(_isReverse == true)
            {
                // Lerping by deltaTime * 2.5 closes part of the gap each frame, about 4% at 60
                // fps, so the camera eases toward its target. In reverse it sits 2.4 left of the
                // player, otherwise 2.4 right, and y and z are kept.
                _movePosX = Mathf.Lerp(_camera.position.x, _playerTransform.position.x - 2.4f, Time.deltaTime * 2.5f);
                _movePos.Set(_movePosX, _camera.position.y, _camera.position.z);
                _camera.position = _movePos;
            }
            else
            {
                _movePosX = Mathf.Lerp(_camera.position.x, _playerTransform.position.x + 2.4f, Time.deltaTime * 2.5f);
                _movePos.Set(_movePosX, _camera.position.y, _camera.position.z);
                _camera.position = _movePos;
            }
        }
	}

    public void EnableFollow(bool flag)
    {
        _isFollow = flag;
    }

    // 역주행
    public void SetReverse(bool isReverse)
    {
        _isReverse = isReverse;
    }

    // 게임오버 레드 스프라이트
    public void EnableRenderTextureCamera(bool flag, float height = 0f)
    {
        if(flag)
        {
            // Positioned relative to its parent at the given height plus 0.5.
            _renderTextureCamera.transform.localPosition = new Vector3(-1.6f, height + 0.5f, -10);
        }

        _renderTextureCamera.SetActive(flag);
    }

    public void Init()
    {
        _renderTextureCamera.SetActive(false);
        _camera.position = Vector2.zero;
        _isFollow = true;
        _isReverse = false;
    }

    public void GameOver()
    {
        EnableFollow(false);
    }
}
