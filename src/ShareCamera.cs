/*
 * Shows the current level and score on a share screen, and on share captures a screenshot and
 * hands it to NatShare with a message. OnClick_Share sets _isShareProgress and calls Init with a
 * post event. Init's ScreenShot coroutine waits for the end of the frame, runs
 * ShareManager.TakeScreenShot, then fires the post event. That event starts OnScreenShotFinished,
 * which fetches the capture and passes it through MakeScreenShotTexture to SendShare; after that
 * the flag clears and the texture is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ShareCamera : MonoBehaviour {

    /// <summary>
    /// Replaced on every Init call, so only the latest post event fires.
    /// </summary>
    private EventDelegate m_PostEvent;

    public UILabel _currentLevelLabel;
    public UILabel _currentScoreLabel;

    /// <summary>
    /// Blocks overlapping share requests; it is cleared only at the end of MakeScreenShotTexture.
    /// </summary>
    bool _isShareProgress = false;
    
    public void Open()
    {
        gameObject.SetActive(true);

        _currentLevelLabel.text = MonoSingleton<GameGlobal>.Instance._userInfo.currentLevel.ToString();
        _currentScoreLabel.text = MonoSingleton<InGameManager>.Instance.GetScoreCount().ToString();
    }

    public void Init(EventDelegate postEvent = null) {
        m_PostEvent = postEvent;
        StartCoroutine(ScreenShot());
    }

    /// <summary>
    /// Makes rt the active render target so ReadPixels copies from it, then restores the previous
    /// target.
    /// </summary>
    public static Texture2D GetRTPixels(RenderTexture rt)
    {
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(rt.width, rt.height);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);

        RenderTexture.active = currentActiveRT;
        return tex;
    }

    private IEnumerator ScreenShot()
    {
        // Waiting for the end of the frame lets rendering finish before the capture.
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(MonoSingleton<ShareManager>.Instance.TakeScreenShot());

        if (m_PostEvent != null) {
            m_PostEvent.Execute();
        }
    }
    
    public void OnClick_Back()
    {
        AudioController.Play("SFX_UI_Button_Common");
        gameObject.SetActive(false);
    }

    public void OnClick_Share()
    {
        if (_isShareProgress)
        {
            return;
        }

        AudioController.Play("SFX_UI_Button_Common");

        MonoSingleton<AnalyticsManager>.Instance.CustomEvent("OnOption_Viral_Share_2");
        
        _isShareProgress = true;    

		//로컬 스크린샷 캡쳐 완료시 공유 시도... 
		Init( new EventDelegate( delegate () {
			StartCoroutine (OnScreenShotFinished());
		}));  
    }
    
    private IEnumerator OnScreenShotFinished()
    {     
        yield return new WaitForEndOfFrame();
        StartCoroutine(MakeScreenShotTexture(SendShare, "https://play.google.com/store/apps/details?id=com.example.bwrun", MonoSingleton<ShareManager>.Instance.GetScreenShot()));
    }
    
    private IEnumerator MakeScreenShotTexture(System.Action<Texture2D, string> inCompleteCallback, string inMessage, Texture2D captureImage)
    {
        yield return new WaitForEndOfFrame();

        yield return null;

        if (inCompleteCallback != null)
        {
            inCompleteCallback(captureImage, inMessage);
        }

        _isShareProgress = false;

        // The texture is destroyed as soon as SendShare returns, so the share call must be done
        // with it by then.
        Texture2D.DestroyObject(captureImage);
    }

    void SendShare(Texture2D inTexture, string inShareMessage)
    {
        NatShareU.NatShare.Share(inTexture, inShareMessage);
    }

}
