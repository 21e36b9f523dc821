/*
 * Builds the layout for each new box from the level table. Init picks the table row for the
 * starting level. Each GetBoxInfo call rolls a box type, coin count, height step and color from
 * that row, then moves to the next row once the box count reaches the row's platformCount. Rows
 * are walked in table order, and a row with levelEnd 1 marks its box as a level-up and raises the
 * level. Past the final row, the walk restarts at the first row of the current level, clamped to
 * the table's last level. Some of the public count and speed helpers read the saved user level
 * instead of the factory's own.
 */
using Pixel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BoxFactory
{
    /// <summary>
    /// Row order matters: every lookup takes the first row whose level matches as that level's
    /// start.
    /// </summary>
    List<GameLevelData> _gameLevelList;                // 테이블 저장되는곳
    GameLevelData _currentLevelData;
    /// <summary>
    /// Height of the previous box. GetDegree moves from it by at most one step, so consecutive
    /// boxes never differ by two heights.
    /// </summary>
    E_DEGREE _prevDegree;
    
    int _currentLevel;
    int _tableLastLevel;
    int _currentArrayId;                               // _gameLevelList 순서 ( 끝까지가면 step2 초기부터 다시 )
    /// <summary>
    /// Box count at which the current row ends. GetBoxInfo compares it for equality, so a count
    /// that skips past it never triggers a row change.
    /// </summary>
    int _nextClassPlatformCount;

    public void Init(int currentlevel)
    {
        _gameLevelList = null;
        _gameLevelList = TableManager._gameLevelTable.Values.ToList();
        _prevDegree = E_DEGREE.DEGREE_1;

        _currentLevel = currentlevel;                  // 실제 레벨
        // Assumes the last row holds the highest level; the lookups clamp any level above it to
        // it.
        _tableLastLevel = _gameLevelList[_gameLevelList.Count - 1].level;
        _currentArrayId = GetFirstArrayID_ByLevel(_currentLevel);
        _nextClassPlatformCount = GetNextClassPlatformCount(_currentArrayId);   // 다음레벨까지 몇개의 박스 지형만드는지
        _currentLevelData = GetCurrentLevelData(_currentArrayId);
    }

    void SetClassUp()                                  // 다음 클래스로 변경
    {
        _currentArrayId++;
        if (_currentArrayId == _gameLevelList.Count)    // 클래스 테이블 마지막 이면 step2 1class
        {
            // Restarts at the first row of _currentLevel, clamped to the last level. For example,
            // once the final level's end row has raised _currentLevel past the table, the final
            // level's rows replay.
            _currentArrayId = GetFirstArrayID_ByLevel(_currentLevel);
        }
        _nextClassPlatformCount = GetNextClassPlatformCount(_currentArrayId);
        _currentLevelData = GetCurrentLevelData(_currentArrayId);
    }

    public TBoxInfo GetBoxInfo(int boxCount)           // 박스 생성 정보 만들기
    {
        // Type, coins, degree and color are rolled before the row check below, so the box that
        // ends a row still uses that row's rates.
        TBoxInfo data = new TBoxInfo(boxCount)
        {
            _boxType = GetBoxType(),
            _coinCount = GetCoinCount(),
            _degree = GetDegree(),
            _color = GetColor()
        };

        // Example: a row with platformCount 30, levelEnd 1 and openCharacter 3 makes box 30 a
        // level-up box carrying character 3. It then raises _currentLevel and loads the next row's
        // count and rates.
        if (_nextClassPlatformCount == boxCount)          // 다음 증가량이랑 같으면 클래스업 (레벨이랑 생성되는박스 갯수랑 같을때)
        {
            if (_currentLevelData.levelEnd == 1)
            {
                data._isLevelUp = true;
                
                // Only positive ids are attached; BoxObject treats ids below 1 as no character.
                if( _currentLevelData.openCharacter > 0)
                {
                    data._lockCharacterId = _currentLevelData.openCharacter;       
                }
                _currentLevel++;
            }
            SetClassUp();
        }
        return data;
    }

    /// <summary>
    /// Scratch state for GetBoxType, reset at the start of each call so nothing carries over
    /// between rolls.
    /// </summary>
    int[] m_TypePercent = new int[4];
    int m_MaxPercent = 0;
    int m_Compare = 0;
    int m_rand;

    E_BOX_TYPE GetBoxType()
    {
        m_MaxPercent = 0;
        m_Compare = 0;
        // Slot order is rate1, rate2, rate4, rate3, and slot i selects E_BOX_TYPE value i. So
        // value 2 uses platformTypeRate4 and value 3 uses platformTypeRate3.
        m_TypePercent[0] = _currentLevelData.platformTypeRate1;
        m_TypePercent[1] = _currentLevelData.platformTypeRate2;
        m_TypePercent[2] = _currentLevelData.platformTypeRate4;
        m_TypePercent[3] = _currentLevelData.platformTypeRate3;

        for(int i=0 ; i < m_TypePercent.Length; i++)
        {
            m_MaxPercent += m_TypePercent[i];
        }

        // Weighted roll: with slots 50, 30, 10, 10 the sum is 100. A roll of 65 passes the running
        // total 50, stops at 80 and returns type 1.
        m_rand = Random.Range(0, m_MaxPercent);
        
        for (int i=0; i<m_TypePercent.Length; i++)
        {
            m_Compare += m_TypePercent[i];
            if(m_Compare > m_rand)
            {
                return (E_BOX_TYPE) i;
            }
        }

        // Reached when all weights are zero, since Random.Range(0, 0) returns 0 and no running
        // total exceeds it.
        Debug.LogError("Error : GetBoxType()");
        return E_BOX_TYPE.BASE;
    }

    int GetCoinCount()                                   // 코인 갯수 
    {
        int rand = Random.Range(0, 100);
        // coinRate is a percentage. With coinRate 30, rolls 0 to 29 out of 0 to 99 give coins, and
        // a rate of 100 or more always does.
        if(rand < _currentLevelData.coinRate)
        { 
            return _currentLevelData.coinCount;
        }

        return 0;
    }

    E_DEGREE GetDegree()                                // 다음 지형 배치
    {
        E_DEGREE degree = E_DEGREE.DEGREE_1;
        E_PIVOT pivot = E_PIVOT.CENTER;
        // Three equal bands of 50 over 0 to 149: keep the height, step up or step down, each with
        // one-in-three odds.
        int rand = Random.Range(0, 150);

        if (rand < 50)
        {
            pivot = E_PIVOT.CENTER;
        }
        else if( 50 <= rand && rand < 100)
        {
            pivot = E_PIVOT.UP;
        }    
        else
        {
            pivot = E_PIVOT.DOWN;
        }

        switch (pivot)
        {
            case E_PIVOT.CENTER:
                degree = _prevDegree;
                break;
            case E_PIVOT.UP:
                degree = _prevDegree;
                // Capped at DEGREE_3, so an up roll at the top keeps the height.
                if(degree != E_DEGREE.DEGREE_3)
                    degree++;
                break;
            case E_PIVOT.DOWN:
                degree = _prevDegree;
                // The lower bound is the enum's zero value, so a down roll at the bottom keeps the
                // height.
                if(degree != 0)
                    degree--;
                break;
        }

        // Stored so the next box's height is relative to this one.
        _prevDegree = degree;
        return degree;
    }

    E_COLOR GetColor()
    {
        int rand = Random.Range(0, 100);
        // Even split between white and black, independent of the level row.
        if (rand < 50)
        {
            return E_COLOR.WHITE;
        }
        return E_COLOR.BLACK;
    }

    GameLevelData GetCurrentLevelData(int arrId)
    {
        return _gameLevelList[arrId];
    }

    /// <summary>
    /// Uses the factory's own _currentLevel; GetStartBoxCount does the same lookup from the saved
    /// user level.
    /// </summary>
    public int GetPlatformStartCount()                 // 첫 시작시 몇개의 박스가 필요한지 얻기  
    {
        if (_currentLevel == 1)
        {
            return 0;
        }

        // The row just before a level's first row holds the count at which the previous level
        // ended. For example, if level 3 starts at row 12, row 11's platformCount is returned.
        int id = GetFirstArrayID_ByLevel(_currentLevel) - 1;
        
        return _gameLevelList[id].platformCount;
    }

    int GetFirstArrayID_ByLevel(int level)
    {
        if (level > _tableLastLevel)               // 테이블 마지막 레벨
        {
            level = _tableLastLevel;
        }

        for (int i = 0; i < _gameLevelList.Count; i++)
        {
            if (_gameLevelList[i].level == level)       // 레벨로 배열 처음 얻기
            {
                return i;
            }
        }
        // Falls back to row 0 after logging, so an unknown level starts from the table's first
        // row.
        Debug.LogError("Error :: GetFirstArrayID_ByLevel()");

        return 0;
    }

    int GetLastArrayID_ByLevel(int level)  // level 마지막 배열 얻기
    {
        if (level > _tableLastLevel)               // 테이블 마지막 레벨
        {
            level = _tableLastLevel;
        }

        for (int i = 0; i < _gameLevelList.Count; i++)
        {
            // Matches the row marked levelEnd 1, the level's final row; returns 0 after logging if
            // there is none.
            if (_gameLevelList[i].level == level && _gameLevelList[i].levelEnd == 1)
            {
                return i;
            }
        }

        Debug.LogError("Error :: GetLastArrayID_ByLevel()");
        return 0;
    }

    public int GetEndTablePlatformCount()
    {
        // The final row's platformCount, the box count at which the table runs out and rows begin
        // to repeat.
        return _gameLevelList[_gameLevelList.Count - 1].platformCount;
    }
    
    public float GetMoveSpeed()
    {
        // Reads the saved user level, not _currentLevel, and returns the gmaeSpeed of that level's
        // first row. Levels past the table, or absent from it, use the last row's speed.
        int level = MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel;
        if (_tableLastLevel >= level)
        {
            for (int i = 0; i < _gameLevelList.Count; i++)
            {
                if (_gameLevelList[i].level == level)       // 레벨로 배열 처음 얻기
                {
                    return _gameLevelList[i].gmaeSpeed;
                }
            }
        }

        return _gameLevelList[_gameLevelList.Count - 1].gmaeSpeed;
    }

    int GetNextClassPlatformCount(int arrId)
    {
        return _gameLevelList[arrId].platformCount;
    }

    public int GetStartBoxCount()
    {
        int level = MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel;
        // Mirrors GetPlatformStartCount but for the saved user level; level 1 starts from 0 boxes.
        if (level == 1)
            return 0;
        int id = GetFirstArrayID_ByLevel(level) - 1;
        return _gameLevelList[id].platformCount;
    }

    public int GetEndBoxCount()
    {
        int level = MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel;
        // Box count at which the saved user level ends, taken from that level's levelEnd row.
        int id = GetLastArrayID_ByLevel(level);
        return _gameLevelList[id].platformCount;
    }


}
