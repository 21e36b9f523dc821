/*
 * Shows one box on the track from the TBoxInfo that BoxFactory produced. SetData positions and
 * names the object, raises it one unit per height step, shows the child object for its type and
 * the sprite for its color, and shows the coin, level-up flag or locked-character image. Boxes are
 * reused, so SetData resets every visual it controls. Later calls flip the color, consume the
 * level-up flag once, hand over the locked character and replay the landing animation and
 * particles.
 */
using Pixel;
using System.Linq;
using System.Text;
using UnityEngine;

public class BoxObject : MonoBehaviour
{
    private StringBuilder _stringBuilder;

    /// <summary>
    /// Holds the data passed to SetData; methods below change its type, color, level-up flag and
    /// locked character.
    /// </summary>
    public TBoxInfo _boxInfo;
    public E_BOX_STATE _boxState;
    public Animation _animation;

    [Header("----------------------------------------------------------------")]
    public ParticleSystem _landingParticle;

    [Header("----------------------------------------------------------------")]

    // box
    public GameObject[] _boxTypeObject;
    public GameObject _coinObject;
    public GameObject _levelUpFlag;
    public SpriteRenderer _lockCharacterImage;

    [Header("----------------------------------------------------------------")]

    // Jump - Base
    public SpriteRenderer[] _boxBase;
    public SpriteRenderer[] _boxJump2x;
    public SpriteRenderer[] _boxReverse;
    public SpriteRenderer[] _boxColorReverse;

    /// <summary>
    /// Offset from the box's origin for the landing particle; zero until Start sets it to 0.4 units
    /// up.
    /// </summary>
    private Vector3 _particlePos = Vector3.zero;


    void Start()
    {
        _particlePos = Vector3.up * 0.4f;
    }


    /// <summary>
    /// Awake runs during Instantiate for active objects, so the builder exists and the lock image is
    /// hidden before the first SetData.
    /// </summary>
    private void Awake()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }
        _lockCharacterImage.gameObject.SetActive(false);
    }

    public void SetData(TBoxInfo boxInfo, Vector3 createPos)            // Box 갯수 넘어가면 풀링
    {
        _boxInfo = boxInfo;
        transform.position = createPos;
        // Clearing Length reuses the builder's buffer; count id 12 gives the name Box_12.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Box_");
        _stringBuilder.Append(_boxInfo._countId.ToString());
        gameObject.name = _stringBuilder.ToString();

        // Stopping the animation keeps a reused box from continuing a landing animation started in
        // its previous use.
        _animation.Stop();
        switch (_boxInfo._degree)
        {
            case E_DEGREE.DEGREE_1:
                break;
            case E_DEGREE.DEGREE_2:
                // Each height step adds one world unit, so DEGREE_3 sits two units above DEGREE_1.
                transform.position += Vector3.up;
                break;
            case E_DEGREE.DEGREE_3:
                transform.position += Vector3.up * 2;
                break;
        }

        SetBoxType(_boxInfo._boxType);
        // Set before the level-up check, which hides the coin again on level-up boxes.
        _coinObject.SetActive(_boxInfo._coinCount > 0);
        SetLevelUpFlagAndLockCharacter();
    }

    public void SetBoxType(E_BOX_TYPE boxType)
    {
        _boxInfo._boxType = boxType;
        // Indexes by enum value, so _boxTypeObject must follow E_BOX_TYPE's order and hold an
        // entry for each value.
        for (int i = 0; i < _boxTypeObject.Length; i++)
        {
            _boxTypeObject[i].SetActive(false);
        }
        _boxTypeObject[(int)boxType].SetActive(true);


        if(boxType == E_BOX_TYPE.REVERSE)
        {
            // Resets any flip left from an earlier use before the color sprites are chosen.
            ReverseImage(false);
        }
        SetChangeColor();
    }

    public void ReverseImage(bool flag)
    {
        _boxReverse[0].flipX = flag;
        _boxReverse[1].flipX = flag;
    }

    public void Landing()
    {
        // Stop followed by Play restarts the clip even if it is still running.
        _animation.Stop();
        _animation.Play();
        // 파티클 플레이
        _landingParticle.Play();
        // The particle is moved relative to the box's current position, after Play has started.
        _landingParticle.transform.position = transform.position + _particlePos;
    }

    public E_COLOR GetColor()
    {
        return _boxInfo._color;
    }

    public void SetChangeColor()
    {
        // Each array holds the white sprite at index 0 and the black at index 1; only the current
        // type's pair is toggled.
        switch (_boxInfo._boxType)
        {
            case E_BOX_TYPE.BASE:
                _boxBase[0].enabled = _boxInfo._color == E_COLOR.WHITE;
                _boxBase[1].enabled = _boxInfo._color == E_COLOR.BLACK;
                break;
            case E_BOX_TYPE.REVERSE:
                _boxReverse[0].enabled = _boxInfo._color == E_COLOR.WHITE;
                _boxReverse[1].enabled = _boxInfo._color == E_COLOR.BLACK;
                break;
            case E_BOX_TYPE.COLOR_REVERSE:
                _boxColorReverse[0].enabled = _boxInfo._color == E_COLOR.WHITE;
                _boxColorReverse[1].enabled = _boxInfo._color == E_COLOR.BLACK;
                break;
            case E_BOX_TYPE.JUMPx2:
                _boxJump2x[0].enabled = _boxInfo._color == E_COLOR.WHITE;
                _boxJump2x[1].enabled = _boxInfo._color == E_COLOR.BLACK;
                break;
        }
    }

    public void SetColorReverse()
    {
        // Flips between the two colors. The lock image is reloaded because its sprite name depends
        // on the color.
        _boxInfo._color = _boxInfo._color == E_COLOR.WHITE ? E_COLOR.BLACK : E_COLOR.WHITE;
        if(_lockCharacterImage.gameObject.activeSelf)
        {
            SetLockCharacterImage();
        }
        SetChangeColor();
    }

    public bool IsLevelUpBox()
    {
        // Consumes the flag, so only the first call after SetData returns true.
        if (_boxInfo._isLevelUp)
        {
            _boxInfo._isLevelUp = false;
            return true;
        }
        return false;
    }

    void SetLevelUpFlagAndLockCharacter()
    {
        if (_boxInfo._isLevelUp)
        {
            _levelUpFlag.SetActive(true);
            // A level-up box never shows a coin, even if the roll gave one; the coin count itself
            // is kept.
            _coinObject.SetActive(false);
            if (IsLockCharacter())
            {
                _lockCharacterImage.gameObject.SetActive(true);
                SetLockCharacterImage();
            }
            else
            {
                _lockCharacterImage.gameObject.SetActive(false);
            }
        }
        else
        {
            _levelUpFlag.SetActive(false);
            _lockCharacterImage.gameObject.SetActive(false);
        }
    }

    bool IsLockCharacter()
    {
        if (_boxInfo._lockCharacterId < 1)
        {
            return false;
        }
        
        // Clearing the id of an already unlocked character makes GetLockCharacter return 0 later.
        bool isUnlocked = MonoSingleton<GameGlobal>.Instance._userInfo.unlockCharacterList.Contains(_boxInfo._lockCharacterId);
        if(isUnlocked == true)
        {
            _boxInfo._lockCharacterId = 0;
        }

        return !isUnlocked;
    }

    public int GetLockCharacter()                       // 캐릭터 잠금 해제
    {
        // Hides the image when handing over a character; returns 0 when there is none or it was
        // already unlocked.
        if(_boxInfo._lockCharacterId > 0)
        {
            _lockCharacterImage.gameObject.SetActive(false);
        }
        
        return _boxInfo._lockCharacterId;
    }

    void SetLockCharacterImage()
    {
        // Builds Image/Character/ plus the row's imageName plus _W or _B, chosen by the current
        // color, then loads that sprite from Resources.
        CharacterData data = TableManager._characterTable.GetDataFromId(_boxInfo._lockCharacterId);
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Image/Character/");
        if (_boxInfo._color == E_COLOR.WHITE)
        {
            _stringBuilder.Append(data.imageName);
            _stringBuilder.Append("_W");
        }
        else
        {
            _stringBuilder.Append(data.imageName);
            _stringBuilder.Append("_B");
        }

        _lockCharacterImage.sprite = Resources.Load<Sprite>(_stringBuilder.ToString());
    }
}
