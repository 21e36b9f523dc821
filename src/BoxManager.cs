/*
 * Keeps a fixed pool of BOX_COUNT boxes laid out as a rightward row of platforms, with data from a
 * BoxFactory set up for the current level. Init builds the pool once and places every box; as the
 * player advances, SetNextBoxObject moves boxes from the front of the pool to the end of the row.
 * _nextBoxId, _createPosX and _boxCount track the next slot to recycle, the next x position and
 * the next table entry, and each wraps on its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxManager : MonoBehaviour
{
    private const int BOX_COUNT = Constants.BOX_CREATE_MAX;      // 박스 개수

    public GameObject _boxPrefab;           // 박스 프리팹
    public Transform _startPosition;        // 시작점
    private List<BoxObject> _boxObjectList; // 박스 오브젝트
    private readonly Vector3 _addPosition = new Vector3(0f, 0.45f, 0f);
    private float _createPosX;              // 생성되는 포지션 Position.x
    private float _createDistance = 1.6f;   // 생성되는 포지션 Position.x 간격
    private bool _isLoop;                   // 루프 시작
    private int _nextBoxId;                 // 다음 생성되는 박스 Id

    private int _boxCount;                  // 박스 생성 횟수

    private int _endTablePlatformCount;     // 테이블 마지막 플랫폼 번호

    public PlayerObject _playerObject;

    private BoxFactory _boxFactory = new BoxFactory();     // 스테이지 팩토리

    private E_COLOR[] _color_Level1;

    void Start ()
    {
        InGameManager.Instance._boxManager = this;
        // Spacing and level-one colours come from the scene's InGameSetting, replacing the 1.6
        // default spacing.
        InGameSetting setting = FindObjectOfType<InGameSetting>();
        _createDistance = setting._distance;
        _color_Level1 = setting._color_Level1;
    }

    public void Init()
    {
        // The pool is created only on the first Init; restarts reuse the same box objects.
        if (_boxObjectList == null)
        {
            _boxObjectList = new List<BoxObject>();
            for (int i = 0; i < BOX_COUNT; i++)
            {
                CreateBox(i);
            }
        }

        // 박스 소스 셋팅
        _boxFactory.Init(GameGlobal.Instance._userInfo.currentLevel);

        _createPosX = 0;
        _isLoop = false;
        _nextBoxId = 0;

        _boxCount = _boxFactory.GetPlatformStartCount();
        _endTablePlatformCount = _boxFactory.GetEndTablePlatformCount();

        // 박스 셋팅
        for (int i = 0; i < BOX_COUNT; i++)
        {
            SetBoxInfo(i);
        }
        
        // On level 1 the colours from InGameSetting override the factory colours box by box, so
        // _color_Level1 needs at least BOX_COUNT entries.
        if(GameGlobal.Instance._userInfo.currentLevel == 1)
        {
            for (int i = 0; i < BOX_COUNT; i++)
            {
                _boxObjectList[i]._boxInfo._color = _color_Level1[i];
                _boxObjectList[i].SetChangeColor();
            }
        }

        // The first box never shows its coin.
        _boxObjectList[0]._coinObject.SetActive(false);
    }

    private void CreateBox(int index)
    {
        GameObject go = Instantiate(_boxPrefab, new Vector3(0, -10f, 0), Quaternion.identity);
        BoxObject box = go.GetComponent<BoxObject>();
        box.transform.parent = transform;
        _boxObjectList.Add(box);
    }

    public void SetBase(int index, int jumpPower)
    {
        // 상자 낙하 보정
        _boxObjectList[index].Landing();
        _boxObjectList[index].SetBoxType(E_BOX_TYPE.BASE);

        LevelUpCheck(index);

        // A power-2 jump passes over the next box, so that box is also marked as base and checked
        // for a level-up, wrapping from the last slot to 0.
        if (jumpPower == 2)
        {
            index++;
            if (index == BOX_COUNT)
            {
                index = 0;
            }

            _boxObjectList[index].SetBoxType(E_BOX_TYPE.BASE);
            LevelUpCheck(index);
        }
    }

    private void LevelUpCheck(int boxId)
    {
        // 레벨 상승 체크
        if (_boxObjectList[boxId].IsLevelUpBox())
        {
            // Level-up raises the saved current level, applies the factory's move speed to the
            // player, unlocks any character id above 0 tied to this box, and refreshes the UI
            // through InGameManager.
            AudioController.Play("SFX_UI_LevelUp");
            GameGlobal.Instance._userInfo.currentLevel++;
            _playerObject.SetMoveSpeed(GetMoveSpeed());
            int unlockId = _boxObjectList[boxId].GetLockCharacter();
            if(unlockId > 0)
            {
                _playerObject.UnlockCharacter(unlockId);
            }

            InGameManager.Instance.LevelUp();
        }
    }

    public void SetNextBoxObject(int index, int createCount)
    {
        // Recycling starts once the player passes the middle of the pool, e.g. index 6 with 10
        // boxes (10 / 2 = 5). From then on each call moves createCount boxes from the front to the
        // end of the row.
        if (index > (BOX_COUNT / 2))
        {
            _isLoop = true;
        }

        if (_isLoop)
        {
            for (int i = 0; i < createCount; i++)
            {
                SetBoxInfo(_nextBoxId);
                AddNextBoxID();
            }
        }
    }

    // 역주행 복귀 배경
    public void SetReverseBoxObject(bool isReverse, int currentIndex)
    {
        if (isReverse == false)
        {
            return;
        }

        // Example: current index 2 with BOX_REVERSE_CREATE 3 gives -1, which wraps to BOX_COUNT -
        // 1.
        int returnIndex = currentIndex - Constants.BOX_REVERSE_CREATE;
        if (returnIndex < 0)
        {
            returnIndex = BOX_COUNT + returnIndex;
        }

        _boxObjectList[returnIndex].SetBoxType(E_BOX_TYPE.REVERSE);
        _boxObjectList[returnIndex].ReverseImage(true);
    }

    // 같은 색 확률
    public void SetColorReverse(int index)
    {
        // Applies to the five boxes after index, wrapping past the last slot to 0.
        for (int i = 0; i < 5; i++)
        {
            index++;
            if (index == BOX_COUNT)
            {
                index = 0;
            }

            _boxObjectList[index].SetColorReverse();
        }
    }

    public float GetMoveSpeed()
    {
        return _boxFactory.GetMoveSpeed();
    }

    public int GetStartBoxCount()
    {
        return _boxFactory.GetStartBoxCount();
    }

    public int GetEndBoxCount()
    {
        return _boxFactory.GetEndBoxCount();
    }

    private void SetBoxInfo(int boxId)
    {
        // The table counter advances before the lookup, so the first box uses the entry after
        // GetPlatformStartCount.
        AddBoxCount();

        // Each call places the box one _createDistance further right than the previous one.
        Vector3 pos = new Vector3(_startPosition.position.x + _createPosX, _startPosition.position.y, 0);
        _createPosX += _createDistance;

        TBoxInfo boxInfo = _boxFactory.GetBoxInfo(GetBoxCount());
        _boxObjectList[boxId].SetData(boxInfo, pos);
    }

    public E_COLOR GetBoxColor(int index)
    {
        return _boxObjectList[index]._boxInfo._color;
    }

    public E_BOX_TYPE GetBoxType(int index)
    {
        return _boxObjectList[index]._boxInfo._boxType;
    }

    public Vector3 GetBoxPosition(int index)
    {
        return _boxObjectList[index].transform.position + _addPosition;
    }

    public int GetDeadBoxCount(int index)
    {
        return _boxObjectList[index]._boxInfo._countId - 1;
    }

    #region ### 박스 생성 Count ###

    private void AddBoxCount()
    {
        // When the counter reaches the table's last platform it restarts at the platform start
        // count, so the next box reads the entry right after it and the table repeats.
        if (_endTablePlatformCount == _boxCount)
        {
            _boxCount = _boxFactory.GetPlatformStartCount();
        }

        _boxCount++;
    }

    private int GetBoxCount()
    {
        return _boxCount;
    }
    #endregion

    // 박스 ID Add
    public void AddNextBoxID()
    {
        _nextBoxId++;
        if (_nextBoxId == BOX_COUNT)
        {
            _nextBoxId = 0;
        }
    }
}
