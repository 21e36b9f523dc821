/*
 * Moves the player along a ring of boxes owned by the in-game manager's BoxManager, tweening
 * position, rotation and a scrubbed jump animation with iTween. Init places the player on box 0.
 * Each jump ends in OnCompleteMove, which either ends the game on a colour mismatch or scores the
 * landing and starts the next jump, so movement runs as a chain of tween callbacks. _isReverse
 * sets the direction of travel, _jumpPower sets how many boxes a jump covers, and ChangeColor
 * toggles the player between its two colours.
 */
using System.Text;
using UnityEngine;

public class PlayerObject : MonoBehaviour
{
    [HideInInspector] public Rigidbody2D _rigidbody;

    public SpriteRenderer[] _spriteRenderer; // 0 : White , 1 : Black
    public ParticleSystemRenderer _prticleRenderer;
    public ParticleSystem _prticleSystems;
    private ParticleSystem.MainModule _particleModule;
    public GameObject _playerBody;

    private BoxManager _boxManager;
    public Animation _animation;
    private AnimationState _jumpAnimation;

    private StringBuilder _stringBuilder;
    /// <summary>
    /// A forward jump wraps this index to stay below BOX_CREATE_MAX. A reverse jump wraps -1 and -2
    /// to 19 and 18.
    /// </summary>
    private int _currentBoxIndex;
    private float _moveSpeed = 0.5f;
    private E_COLOR _color = E_COLOR.WHITE;

    private bool _isReverse = false;
    private int _jumpPower = 1;

    private float _rotateAngle = 0f;
    /// <summary>
    /// The number of forward landings, counted from a reverse box, during which SetNextBoxObject is
    /// skipped.
    /// </summary>
    private int _reverseCount = 0;

    /// <summary>
    /// When true, landings check colour. When false, as copied from InGameSetting in Start, a
    /// mismatch never ends the game.
    /// </summary>
    private bool _isGameOver = true;

    public ParticleSystem _changeParticle;
    private Transform _fxTransform;
    private Color _whiteColor = Color.white;
    private Color _blackColor = Color.white;
    private Vector3 _particlePos = Vector3.zero;

    private void Start()
    {
        // Registers itself so the manager can reach the player.
        MonoSingleton<InGameManager>.Instance._playerObject = this;
        // The clip state is scrubbed by hand in Jump and OnUpdateJump instead of being played
        // normally.
        _jumpAnimation = _animation["PlayerJumpAnimation"];
        _particleModule = _prticleSystems.main;
        _fxTransform = _animation.transform;

        var inGameSetting = FindObjectOfType<InGameSetting>();
        _isGameOver = inGameSetting._isGameover;

        _whiteColor = Pixel.Utils.HexToColor("FFC56F");
        _blackColor = Pixel.Utils.HexToColor("21373C");
        _particlePos = Vector3.up * 0.75f;

        if (_stringBuilder == null) {
            _stringBuilder = new StringBuilder();
        }
    }

    /// <summary>
    /// Must run after Start, because SetCharacter uses the StringBuilder created there and
    /// SetPlayerColor uses the particle module cached there.
    /// </summary>
    public void Init()
    {
        _boxManager = MonoSingleton<InGameManager>.Instance._boxManager;
        var playerPos = _boxManager.GetBoxPosition(0);

        _rigidbody = GetComponent<Rigidbody2D>();

        transform.SetPositionAndRotation(playerPos, Quaternion.identity);
        _playerBody.transform.localRotation = Quaternion.identity;

        _animation.Stop();
        _animation.gameObject.transform.localScale = Vector3.one;
        _currentBoxIndex = 0;
        _isReverse = false;
        _jumpPower = 1;
        _rotateAngle = 0f;
        _reverseCount = 0;

        // The player starts in the colour of box 0.
        SetPlayerColor(_boxManager.GetBoxColor(0));

        SetCharacter(MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId);

        SetMoveSpeed(_boxManager.GetMoveSpeed());
    }

    private bool IsGameOver()
    {
        if (!_isGameOver) return false;

        // For example, a WHITE player landing on a BLACK box resets the animation, shakes the
        // player and passes the box manager's dead-box count to GameOver.
        if (_color != _boxManager.GetBoxColor(_currentBoxIndex)) {
            _animation.Stop();
            _animation.gameObject.transform.localScale = Vector3.one;
            _animation.gameObject.transform.localPosition = Vector3.zero;
            iTween.ShakePosition(gameObject, Vector3.one * 0.1f, 0.3f);
            iTween.ShakeScale(gameObject, Vector3.one * 0.1f, 0.3f);
            var deadBoxCount = _boxManager.GetDeadBoxCount(_currentBoxIndex);
            MonoSingleton<InGameManager>.Instance.GameOver(deadBoxCount);
            return true;
        }
        return false;
    }

    private void Success_Landing()
    {
        var boxType = _boxManager.GetBoxType(_currentBoxIndex);
        // A JUMPx2 box makes the next jump cover two boxes, and every other box type covers one.
        _jumpPower = (boxType == E_BOX_TYPE.JUMPx2) ? 2 : 1;

        _boxManager.SetBase(_currentBoxIndex, _jumpPower);

        // The score step is negated while travelling in reverse.
        if (_isReverse)
            MonoSingleton<InGameManager>.Instance.Success(-_jumpPower);
        else
            MonoSingleton<InGameManager>.Instance.Success(_jumpPower);

        switch (boxType) {
            case E_BOX_TYPE.REVERSE:
                _isReverse = !_isReverse;
                _boxManager.SetReverseBoxObject(_isReverse, _currentBoxIndex);
                MonoSingleton<InGameManager>.Instance._camManager.SetReverse(_isReverse);
                // Each reverse box resets this count, so the next forward landings leave the box
                // objects alone.
                _reverseCount = Constants.BOX_REVERSE_CREATE;
                AudioController.Play("SFX_Gimmick_Turn");
                break;
            case E_BOX_TYPE.COLOR_REVERSE:
                _boxManager.SetColorReverse(_currentBoxIndex);
                AudioController.Play("SFX_Gimmick_Change");
                break;
            case E_BOX_TYPE.JUMPx2:
                AudioController.Play("SFX_Gimmick_2xJump");
                break;
        }

        // Reverse jumps neither count down _reverseCount nor call SetNextBoxObject. Only forward
        // jumps do.
        if (_isReverse) {
            PlayerJump_Reverse(_jumpPower);
        }
        else {
            PlayerJump_Forward(_jumpPower, boxType);
            if (_reverseCount > 0) {
                _reverseCount--;
            }
            else {
                _boxManager.SetNextBoxObject(_currentBoxIndex, _jumpPower);
            }
        }
    }
    
    public void PlayerJump_Forward(int jumpPower, E_BOX_TYPE boxType)
    {
        _currentBoxIndex += jumpPower;

        if (_currentBoxIndex >= Constants.BOX_CREATE_MAX) {
            // For example, from index BOX_CREATE_MAX-1 a jump of 2 gives BOX_CREATE_MAX+1, which
            // wraps to 1.
            _currentBoxIndex -= Constants.BOX_CREATE_MAX;
        }
        
        // Only jumps leaving a non-BASE box rotate the body, by -90 degrees per box. For example,
        // -270 minus 90 gives -360, which wraps to 0, while -270 minus 180 gives -450, which wraps
        // to -90.
        if (boxType != E_BOX_TYPE.BASE) {
            _rotateAngle -= (90 * jumpPower);
            if (_rotateAngle <= -360) {
                _rotateAngle += 360;
            }
            iTween.RotateTo(_playerBody, iTween.Hash("z", _rotateAngle, "time", _moveSpeed, "easeType", iTween.EaseType.easeOutSine));
        }
        
        Jump();
    }

    public void PlayerJump_Reverse(int jumpPower)
    {
        _currentBoxIndex -= jumpPower;

        if (_currentBoxIndex == -1) {
            _currentBoxIndex = 19;
        }
        else if (_currentBoxIndex == -2) {
            _currentBoxIndex = 18;
        }

        Jump();
    }

    private void Jump()
    {
        Vector3 position = _boxManager.GetBoxPosition(_currentBoxIndex);
        // onComplete calls OnCompleteMove on this object by name when the move ends, which
        // continues the jump chain.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", position, "onComplete", "OnCompleteMove", "time", _moveSpeed, "easeType", iTween.EaseType.easeOutSine
            ));

        _animation.Play();

        // Speed 0 stops normal playback, so the linear ValueTo below sets the clip time from 0 to
        // its full length over the same duration as the move.
        _jumpAnimation.speed = 0;
        _jumpAnimation.time = 0;

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, "to", _jumpAnimation.length, "time", _moveSpeed, "easeType", iTween.EaseType.linear, "onUpdate", "OnUpdateJump"
            ));

        AudioController.Play("SFX_Jump");
    }

    private void OnUpdateJump(float value)
    {
        _jumpAnimation.time = value;
    }

    private void OnCompleteMove()
    {
        if (IsGameOver()) return;
        Success_Landing();
    }

    public void ChangeColor()
    {
        AudioController.Play("SFX_Change");
        _changeParticle.Play();
        // The effect is placed 0.75 units above the animated transform, the offset set in Start.
        _changeParticle.transform.position = _fxTransform.position + _particlePos;
        if (_color == E_COLOR.BLACK) {
            SetPlayerColor(E_COLOR.WHITE);
        }
        else {
            SetPlayerColor(E_COLOR.BLACK);
        }
    }

    private void SetPlayerColor(E_COLOR eColor)
    {
        _color = eColor;

        switch (_color) {
            case E_COLOR.WHITE:
                _color = E_COLOR.WHITE;
                _spriteRenderer[0].enabled = true;
                _spriteRenderer[1].enabled = false;
                _particleModule.startColor = _whiteColor;
                break;
            case E_COLOR.BLACK:
                _color = E_COLOR.BLACK;
                _spriteRenderer[0].enabled = false;
                _spriteRenderer[1].enabled = true;
                _particleModule.startColor = _blackColor;
                break;
        }
    }

    public void SetCharacter(int characterId)
    {
        CharacterData characterData = TableManager._characterTable.GetDataFromId(characterId);

        // The builder is reused by resetting Length. This gives "Image/Character/<imageName>_W"
        // for the white sprite and the same path ending in "_B" for the black one.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Image/Character/");
        _stringBuilder.Append(characterData.imageName);
        _stringBuilder.Append("_W");
        _spriteRenderer[0].sprite = Resources.Load<Sprite>(_stringBuilder.ToString());
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Image/Character/");
        _stringBuilder.Append(characterData.imageName);
        _stringBuilder.Append("_B");
        _spriteRenderer[1].sprite = Resources.Load<Sprite>(_stringBuilder.ToString());
    }

    public void SetMoveSpeed(float moveSpeed)
    {
        _moveSpeed = moveSpeed;
    }

    public void UnlockCharacter(int characterId)
    {
        // The preference is set to 1 whatever the id, and the id itself goes to GameGlobal.
        PlayerPrefs.SetInt("UnlockCharacter", 1);
        MonoSingleton<GameGlobal>.Instance.SetUnlockCharacter(characterId);
        SetCharacter(characterId);
    }
}
