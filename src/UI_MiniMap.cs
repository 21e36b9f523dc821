/*
 * Places the mini player marker along a 452-unit track that runs between the current level label
 * and the next level label.
 */
using UnityEngine;

public class UI_MiniMap : MonoBehaviour
{
    float _lastPosX = 452;

    public UILabel _startLevel;
    public UILabel _endLevel;
    public GameObject _miniPlayerl;

    public void SetData()
    {
        _startLevel.text = "LV " + MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel;
        _endLevel.text = "LV " + (MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel + 1);

        int startCount = MonoSingleton<InGameManager>.Instance._boxManager.GetStartBoxCount() + 1;
        int lastBoxCount = MonoSingleton<InGameManager>.Instance._boxManager.GetEndBoxCount();
        int deadCount = MonoSingleton<InGameManager>.Instance.GetDeadBoxCount();

        // Linear mapping from box progress. Example: a start box count of 9 gives startCount 10,
        // and with end 20 and dead 15 the result is 452 / 10 * 5 = 226.
        float posX = (_lastPosX / (lastBoxCount - startCount)) * (deadCount - startCount);

        _miniPlayerl.transform.localPosition = new Vector3(posX, 0, 0);
    }
}
