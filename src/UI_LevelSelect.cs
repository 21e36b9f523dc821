/*
 * Level picker that cycles the current level between 1 and the best level reached. It shows the
 * chosen level and writes each choice back into the user info.
 */
using UnityEngine;

public class UI_LevelSelect : MonoBehaviour
{
    public UILabel _levelLabel;

    private int _currentLevel = 1;
    private int _bestLevel = 1;

    public void Init()
    {
        _currentLevel = MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel;
        _bestLevel = MonoSingleton<GameGlobal>.Instance._userInfo.bestLevel;

        ChangeLevel(_currentLevel);
    }

    public void OnClick_Left()
    {
        AudioController.Play("SFX_UI_Button_Common");

        // The choice wraps around: with bestLevel 5, left from 1 gives 5 and right from 5 gives 1.
        _currentLevel--;
        if (_currentLevel == 0)
        {
            _currentLevel = _bestLevel;
        }

        ChangeLevel(_currentLevel);
    }

    public void OnClick_Right()
    {
        AudioController.Play("SFX_UI_Button_Common");

        _currentLevel++;
        if (_currentLevel > _bestLevel)
        {
            _currentLevel = 1;
        }
        ChangeLevel(_currentLevel);
    }

    private void ChangeLevel(int level)
    {
        _levelLabel.text = "LEVEL " + level;

        MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel = level;
    }
}
