/*
 * Holds the player's saved profile and performs one-time game startup. Initialize runs at most
 * once. It sets screen and frame-rate options, loads localization and all data tables, and loads
 * UserInfo from UserInfo.json, then starts the platform managers and the audio controller.
 * Purchases and character selection save the profile at once, while SetUnlockCharacter changes
 * only memory until something calls SaveUserInfo.
 */
using Pixel;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// These defaults describe a fresh profile: 100 gold, level 1, and character 1 both owned and
/// unlocked.
/// </summary>
public class UserInfo
{
    public string userName;
    public int gold;
    public int cash;
    public int playCount;
    public int bestScore;
    public int bestLevel;
    public int currentLevel;
    public int selectedCharacterId;
    public int[] ownedCharacterList;
    public int[] unlockCharacterList;      // 캐릭터 언락 (플레이화면에 보여짐)
    public int ownedNoAds;
    public string timeRewardTime;

    public UserInfo()
    {
        userName = "Me";
        gold = 100;
        cash = 0;
        playCount = 0;
        bestScore = 0;
        bestLevel = 1;
        currentLevel = 1;
        selectedCharacterId = 1;
        ownedCharacterList = new int[]{ 1 };
        unlockCharacterList = new int[]{ 1 };
        ownedNoAds = 0;
        // Stored as text in the invariant culture's format, so it reads back whatever the device's
        // culture.
        timeRewardTime = DateTime.MinValue.ToString(CultureInfo.InvariantCulture);
    }
}


public class GameGlobal : MonoSingleton<GameGlobal>
{
    public UserInfo _userInfo;

    bool _isInitialized;

    public void Initialize()
    {
        // Later calls return at once, so only the first call does any setup.
        if (_isInitialized)
            return;
        _isInitialized = true;
        
        // Screen setting
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        
        // 언어 설정
        InitLanguage();
        
        // Game data load
        TableManager.LoadAllTable();
        
        // This fresh profile is then replaced by whatever LoadUserInfo returns.
        _userInfo = new UserInfo();
        LoadUserInfo();
        
        // Root Manager 
        MonoSingleton<BackButtonManager>.Instance.Initialize();
        BelneLor.NativePluginProxy.Instance.Initialize();
        GamebaseManager.Instance.Initialize(OnLogined_Gamebase);
        FacebookManager.Instance.Initialize();
        InitAudioController();
    }

    public void InitLanguage()
    {
        // Localization Data Initializing
        TextAsset languageText = Resources.Load("DataTable/LanguageData") as TextAsset;
        Localization.LoadCSV(languageText, true);

        // The language is set to English after the CSV loads, whatever the device language is.
        Localization.language = "English";
    }



    public void OnLogined_Gamebase(bool success)
    {
    }
    
    public void InitAudioController()
    {
        // Reuses a controller already in the scene, or else instantiates the prefab under this
        // object's parent. Either way it survives scene loads and gets the saved volumes.
        AudioController audioCon = FindObjectOfType<AudioController>();
        if(audioCon == null)
        {
            GameObject audioResource = Resources.Load("Prefab/Sound/AudioController") as GameObject;
            GameObject audioObject = Instantiate(audioResource, transform.parent);
            DontDestroyOnLoad(audioObject);
            audioObject.name = "AudioController";
            RefreshSoundState();
        }
        else
        {
            DontDestroyOnLoad(audioCon.gameObject);
            RefreshSoundState();
        }
    }

    public void RefreshSoundState()
    {
        // Volumes default to full (1.0) when no preference has been saved.
        AudioController.SetCategoryVolume("BGM", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_BGM, 1.0f));
        AudioController.SetCategoryVolume("SFX", PlayerPrefs.GetFloat(PlayerPrefsKey.SOUND_SFX, 1.0f));
    }

    // load saved user data
    public void LoadUserInfo()
    {
        _userInfo = Pixel.Utils.LoadData<UserInfo>("UserInfo.json");
    }

    // save user data
    public void SaveUserInfo()
    {
        Utils.SaveData<UserInfo>(_userInfo, "UserInfo.json");
    }

    // 캐릭터 구매
    public void PurchaseCharacter(int characterId)
    {
        // Appends without checking for a duplicate or the price, then saves at once.
        List<int> ownedList = _userInfo.ownedCharacterList.ToList<int>();
        ownedList.Add(characterId);
        _userInfo.ownedCharacterList = ownedList.ToArray();
        SaveUserInfo();
    }
    
    //  선택한 캐릭터 ( 보기에만 선택되어짐. 실제 게임시작은 아님 )
    public void SetSelectCharacter(int characterId)
    {
        _userInfo.selectedCharacterId = characterId;
        SaveUserInfo();
    }


    // 캐릭터 언락
    public void SetUnlockCharacter(int characterId)
    {
        // Appends without a duplicate check and does not save. BoxObject checks this list to skip
        // already unlocked characters.
        List<int> unlockList = _userInfo.unlockCharacterList.ToList<int>();
        unlockList.Add(characterId);
        _userInfo.unlockCharacterList = unlockList.ToArray();
    }
}
