/*
 * Timed free-gold gift in the lobby. The last claim time is parsed from user info, and until
 * rewardTime minutes have passed, Update shows a countdown and keeps the gift button disabled.
 * Once the cooldown ends, the button is enabled and pulses. Claiming adds rewardValue gold, stamps
 * the current time, saves, restarts the countdown and plays a reward effect.
 */
using System;
using System.Globalization;
using Pixel;
using UnityEngine;

public class UI_TimeReward : MonoBehaviour
{
    private UI_Lobby _uiLobby;

    private DateTime _previousDateTime;

    /// <summary>
    /// Once this is true, Update stops recomputing until a claim resets the timer through
    /// CheckTime.
    /// </summary>
    private bool _receivableReward;

    public GameObject _timeReward;
    public UILabel _timeReward_GoldCount;
    private UITweener _timeReward_tweener;

    public UILabel _disable_remainTime;

    public UIButton _giftButton;
    public TweenScale _giftTweenScale;

    // Start is called before the first frame update
    void Start()
    {
        _uiLobby = GetComponentInParent<UI_Lobby>();
        _timeReward_tweener = _timeReward.GetComponent<UITweener>();

        _timeReward_GoldCount.text = TableManager._gameFactor.rewardValue.ToString();
        CheckTime();
    }

    // Update is called once per frame
    void Update()
    {
        if (_receivableReward)
        {
            return;
        }

        // Example: rewardTime 30 gives a cooldown of 1800 seconds, so after 600 seconds elapsed
        // the label shows 1200 seconds remaining.
        int coolTime = TableManager._gameFactor.rewardTime * 60;
        TimeSpan result = DateTime.Now - _previousDateTime;

        _receivableReward = result.TotalSeconds >= coolTime;

        int remainTime = Mathf.Abs((int)result.TotalSeconds - coolTime);
        _disable_remainTime.text = Pixel.Utils.GetTimeFromSeconds_HHMMSS(remainTime);

        if (_receivableReward)
        {
            RefreshUI();
        }
    }

    private void RefreshUI()
    {
        if (_receivableReward)
        {
            _disable_remainTime.enabled = false;
            _giftButton.isEnabled = true;
            _giftTweenScale.enabled = true;
        }
        else
        {
            _disable_remainTime.enabled = true;
            _giftButton.isEnabled = false;
            _giftTweenScale.enabled = false;
            // Scale is reset so that stopping the pulse does not leave the gift at a partial size.
            _giftTweenScale.transform.localScale = Vector3.one;
        }
    }

    private void CheckTime()
    {
        // Claims store the time in the invariant culture's format and parse it back with it.
        _previousDateTime = DateTime.Parse(MonoSingleton<GameGlobal>.Instance._userInfo.timeRewardTime, CultureInfo.InvariantCulture);

        TimeSpan result = DateTime.Now - _previousDateTime;

        Custom.Debug.Log("total seconds : " + result.TotalSeconds);

        int coolTime = TableManager._gameFactor.rewardTime * 60;

        _receivableReward = result.TotalSeconds >= coolTime;
        RefreshUI();
    }

    public void OnClick_Reward()
    {
        AudioController.Play("SFX_UI_OpenBox");
        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnGamePlay_FreeRewardCount");
        MonoSingleton<GameGlobal>.Instance._userInfo.gold += TableManager._gameFactor.rewardValue;
        MonoSingleton<GameGlobal>.Instance._userInfo.timeRewardTime = System.DateTime.Now.ToString(CultureInfo.InvariantCulture);
        MonoSingleton<GameGlobal>.Instance.SaveUserInfo();

        // Right after the stamp, elapsed time is near zero, so the gift goes back to disabled with
        // the countdown visible.
        CheckTime();
        _uiLobby.RefreshUI();

        _timeReward.SetActive(true);
        _timeReward_tweener.enabled = true;
        // Resetting before PlayForward restarts the effect from its beginning on every claim.
        _timeReward_tweener.ResetToBeginning();
        _timeReward_tweener.PlayForward();
    }

    public void OnFinished_RewardEffect()
    {
        _timeReward.SetActive(false);
    }
    
}
