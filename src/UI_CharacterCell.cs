/*
 * One character slot in the selection grid. SetData stores the owning popup and the row, fills in
 * cost, name, unlock level and image, then derives a state from the global user info and shows
 * only that state's visuals. A click routes by the stored state to the popup, which either selects
 * an owned character or buys an unlocked one. The state is recomputed only when SetData is called
 * again.
 */
using System.Linq;
using System.Text;
using UnityEngine;

public class UI_CharacterCell : MonoBehaviour
{
    public enum E_CHARACTER_STATE
    {
        NONE,
        OWN,
        SELECT,
        UNLOCK,
        LOCK,
    }

    private UI_Character _parent = null;
    /// <summary>
    /// GetState never returns NONE, so NONE holds only until the first SetData.
    /// </summary>
    private E_CHARACTER_STATE _eCharacterState = E_CHARACTER_STATE.NONE;
    private CharacterData _characterData = null;

    /// <summary>
    /// Created once and cleared by setting Length to 0 before each string, so it is reused across
    /// rebinds.
    /// </summary>
    private StringBuilder _stringBuilder = null;

    public GameObject _lockObject;
    public GameObject _unlockObject;
    public GameObject _selectFrame;

    public UI2DSprite _characterImage;
    public UILabel _characterName;
    public UILabel _openLevel;

    public UILabel _costCount;

    public void SetData(UI_Character parent, CharacterData characterData)
    {
        if(_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }

        _parent = parent;
        _characterData = characterData;

        _costCount.text = _characterData.cost.ToString();

        _stringBuilder.Length = 0;
        _stringBuilder.Append("Image/Character/");
        // The image path is Image/Character/ followed by imageName and then _W.
        _stringBuilder.Append(characterData.imageName);
        _stringBuilder.Append("_W");
        _characterImage.sprite2D = Resources.Load<Sprite>(_stringBuilder.ToString());
        _characterImage.MakePixelPerfect();

        _characterName.text = characterData.characterName;
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Level ");
        _stringBuilder.Append(characterData.openLevel.ToString());
        _openLevel.text = _stringBuilder.ToString();

        // Everything is hidden first because the same cell is rebound with new data and states.
        // The switch then turns on only what the current state needs, and LOCK leaves the image
        // hidden.
        _lockObject.SetActive(false);
        _unlockObject.SetActive(false);
        _characterImage.enabled = false;
        _selectFrame.SetActive(false);

        _eCharacterState = GetState();
        switch (_eCharacterState)
        {
            case E_CHARACTER_STATE.OWN:
                {
                    _characterImage.enabled = true;
                }
                break;
            case E_CHARACTER_STATE.SELECT:
                {
                    _characterImage.enabled = true;
                    _selectFrame.SetActive(true);
                }
                break;
            case E_CHARACTER_STATE.UNLOCK:
                {
                    _characterImage.enabled = true;
                    _unlockObject.SetActive(true);
                }
                break;
            case E_CHARACTER_STATE.LOCK:
                {
                    _lockObject.SetActive(true);
                }
                break;
        }
    }

    public void OnClick_Select()
    {
        AudioController.Play("SFX_UI_Button_Common");

        // SELECT and LOCK do nothing here, so only an owned or an unlocked cell reacts to a click.
        switch (_eCharacterState)
        {
            case E_CHARACTER_STATE.OWN:
                {
                    _parent.CharacterSelect(_characterData.id);
                }
                break;
            case E_CHARACTER_STATE.UNLOCK:
                {
                    _parent.CharacterPurchase(_characterData.id, _characterData.cost);
                }
                break;
        }

    }

    /// <summary>
    /// Ownership is checked first, so an id that is in both the owned and unlock lists counts as
    /// owned. SELECT requires the id to be owned and equal to selectedCharacterId.
    /// </summary>
    private E_CHARACTER_STATE GetState()
    {
        if (MonoSingleton<GameGlobal>.Instance._userInfo.ownedCharacterList.Contains(_characterData.id))
        {
            if (_characterData.id == MonoSingleton<GameGlobal>.Instance._userInfo.selectedCharacterId)
            {
                return E_CHARACTER_STATE.SELECT;
            }
            else
            {
                return E_CHARACTER_STATE.OWN;
            }
        }
        else if(MonoSingleton<GameGlobal>.Instance._userInfo.unlockCharacterList.Contains(_characterData.id))
        {
            return E_CHARACTER_STATE.UNLOCK;
        }
        else
        {
            return E_CHARACTER_STATE.LOCK;
        }
    }
}
