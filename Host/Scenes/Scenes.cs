/*
 * Builds each game scene in code. Register maps IntroScene, LobbyScene, LoadingScene and
 * InGameScene to builder methods. Each builder creates the scene controller, its UI root through
 * Make.UIRoot, and the objects the scene scripts expect in their fields. Lobby and InGame share
 * the Settings popup builder. InGame also fills InGameSetting with level colours and tuning
 * values, and creates the player, the box and camera managers, a row of background tiles and a
 * separate share-camera UI root. Box and character-cell copies come from Prefabs paths loaded
 * through Resources.
 */
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Single-letter names keep the level colour row in InGame readable.
    /// </summary>
    private const E_COLOR W = E_COLOR.WHITE, K = E_COLOR.BLACK;

    public static void Register()
    {
        Engine.RegisterScene("IntroScene", Intro);
        Engine.RegisterScene("LobbyScene", Lobby);
        Engine.RegisterScene("LoadingScene", Loading);
        Engine.RegisterScene("InGameScene", InGame);
    }

    private static void Intro()
    {
        Make.Add<AnalyticsManager>(null, "AnalyticsManager");
        Make.Add<AdsManager>(null, "AdsManager");
        IntroScene scene = Make.Add<IntroScene>(null, "IntroScene");
        GameObject cam = Make.UIRoot("UIRoot_Intro", scene, out UIRoot_Intro root);
        // The logo sits under the Camera child, so Screen shows it as Camera/Logo.
        Make.Sprite(cam, "Logo", 0f, 0f, "intro_logo");
    }

    private static void Lobby()
    {
        LobbyScene scene = Make.Add<LobbyScene>(null, "LobbyScene");
        GameObject cam = Make.UIRoot("UIRoot_Lobby", scene, out UIRoot_Lobby root);
        // One assignment fills both the root field and a local, which the rest of the method uses
        // to wire the lobby's fields.
        UI_Lobby lobby = root._uiLobby = Make.Add<UI_Lobby>(cam, "UI_Lobby");
        GameObject ui = lobby.gameObject;
        Make.Sprite(ui, "GoldIcon", -300f, 580f, "icon_gold");
        lobby._goldCount = Make.Label(ui, "GoldLabel", -240f, 580f);
        lobby._characterImage = Make.Add<UI2DSprite>(ui, "CharacterImage", 0f, 150f);
        // Five buttons in a row at y -520, 140 apart: NoAds at -280, Ranking at -140, Facebook at
        // 0, Review at 140 and Character at 280.
        UIButton[] buttons = Make.Buttons(ui, lobby, -280f, -520f, 140f, 0f, "NoAdsButton:OnClick_NoAds", "RankingButton:OnClick_Ranking",
            "FacebookButton:OnClick_Facebook", "ReviewButton:OnClick_Review", "CharacterButton:OnClick_CharacterPopup");
        lobby._uiNoAdsButton = buttons[0].gameObject;
        // NewIcon is a child of CharacterButton (buttons[4]), so it prints as
        // CharacterButton/NewIcon.
        lobby._uiNewIcon = Make.Sprite(buttons[4].gameObject, "NewIcon", 40f, 40f, "icon_new").gameObject;
        lobby._startButton = Make.Button(ui, "StartButton", 0f, -320f, lobby, "OnClick_Start").gameObject;
        Make.Button(ui, "SettingsButton", 300f, 580f, lobby, "OnClick_Settings");

        UI_LevelSelect select = lobby._uiLevelSelect = Make.Add<UI_LevelSelect>(ui, "UI_LevelSelect", 0f, -180f);
        select._levelLabel = Make.Label(select.gameObject, "LevelLabel", 0f, 0f);
        // Left is at x -200 and Right at 200, relative to UI_LevelSelect.
        Make.Buttons(select.gameObject, select, -200f, 0f, 400f, 0f, "LeftButton:OnClick_Left", "RightButton:OnClick_Right");

        UI_TimeReward gift = Make.Add<UI_TimeReward>(ui, "UI_TimeReward", 250f, 400f);
        gift._giftButton = Make.Button(gift.gameObject, "GiftButton", 0f, 0f, gift, "OnClick_Reward");
        // The gift button's scale tween goes between 1 and 1.1 in PingPong style once started.
        gift._giftTweenScale = Make.Tween<TweenScale>(gift._giftButton.gameObject, Vector3.one, Vector3.one * 1.1f);
        gift._giftTweenScale.style = UITweener.Style.PingPong;
        gift._disable_remainTime = Make.Label(gift.gameObject, "RemainTimeLabel", 0f, -70f);
        // The reward effect starts inactive. Its one-second scale tween from 0 to 1 calls
        // OnFinished_RewardEffect when it finishes.
        gift._timeReward = Make.Obj(gift.gameObject, "RewardEffect", -250f, -250f, false);
        Make.Tween<TweenScale>(gift._timeReward, Vector3.zero, Vector3.one, 1f).AddOnFinished(gift.OnFinished_RewardEffect);
        gift._timeReward_GoldCount = Make.Label(gift._timeReward, "RewardGoldLabel", 0f, 0f);

        root._uiSettings = Settings(cam);
        UI_Character characters = root._uiCharacter = Make.Popup<UI_Character>(cam, "UI_Character");
        // The cell source is loaded before CellCount is reset, so cells made later number their
        // buttons from SelectButton1.
        characters._copyPrefab = Resources.Load(Prefabs.Cell) as GameObject;
        Prefabs.CellCount = 0;
        characters._grid = Make.Add<UIGrid>(characters.gameObject, "Grid", -200f, 400f);
        // The grid places three cells per line.
        characters._grid.maxPerLine = 3;
        Make.Button(characters.gameObject, "CharacterCloseButton", 0f, -560f, characters, "OnClick_Close");
    }

    private static UI_Settings Settings(GameObject parent)
    {
        UI_Settings settings = Make.Popup<UI_Settings>(parent, "UI_Settings");
        GameObject go = settings.gameObject;
        // dx and dy are 0, so each Off/On pair shares one spot: the BGM pair at x -100 and the SFX
        // pair at x 100, both at y 400.
        UIButton[] toggles = Make.Buttons(go, settings, -100f, 400f, 0f, 0f, "BGMOffButton:OnToggle_OffBGM", "BGMOnButton:OnToggle_OnBGM");
        // BGMOffButton fills _uiBGMButton_On and BGMOnButton fills _uiBGMButton_Off; the SFX pair
        // below follows the same order.
        settings._uiBGMButton_On = toggles[0].gameObject;
        settings._uiBGMButton_Off = toggles[1].gameObject;
        toggles = Make.Buttons(go, settings, 100f, 400f, 0f, 0f, "SFXOffButton:OnToggle_OffSFX", "SFXOnButton:OnToggle_OnSFX");
        settings._uiSFXButton_On = toggles[0].gameObject;
        settings._uiSFXButton_Off = toggles[1].gameObject;
        // Seven buttons in a column at x 0, starting at y 250 and 100 apart, ending with
        // SettingsBackButton at y -350.
        Make.Buttons(go, settings, 0f, 250f, 0f, -100f, "RestoreButton:OnClick_Restore", "SettingsReviewButton:OnClick_Review",
            "SettingsFacebookButton:OnClick_Facebook", "YoutubeButton:OnClick_Youtube", "PrivacyPolicyButton:OnClick_PrivacyPolicy",
            "TutorialButton:OnClick_Tutorial", "SettingsBackButton:OnClick_Back");
        return settings;
    }

    private static void Loading()
    {
        LoadingScene scene = Make.Add<LoadingScene>(null, "LoadingScene");
        // No camera is made, so the faders sit directly under UIRoot_Loading.
        GameObject go = Make.UIRoot("UIRoot_Loading", scene, out UIRoot_Loading root, false);
        root._uiLoading_Default = Fader(go, "UI_Loading_Default");
        root._uiLoading_Alpha = Fader(go, "UI_Loading_Alpha");
        root._uiLoading_CenterMask = Fader(go, "UI_Loading_CenterMask");
        root._uiLoading_CircleMask = Fader(go, "UI_Loading_CircleMask");
    }

    private static UI_Loading Fader(GameObject parent, string name)
    {
        // Each fader is a hidden sprite whose sprite name equals its object name.
        GameObject go = Make.Sprite(parent, name, 0f, 0f, name, false).gameObject;
        Animator animator = go.AddComponent<Animator>();
        // State names are built from the fader's name, for example UI_Loading_Alpha_FadeIn. Each
        // state is given 0.5 and one of the UI_Loading method names.
        animator.AddState(name + "_FadeIn", 0.5f, "OnFinished_FadeIn");
        animator.AddState(name + "_FadeOut", 0.5f, "OnFinished_FadeOut");
        return go.AddComponent<UI_Loading>();
    }

    private static void InGame()
    {
        InGameScene scene = Make.Add<InGameScene>(null, "InGameScene");
        InGameSetting setting = Make.Add<InGameSetting>(null, "InGameSetting");
        // Twenty colours for level 1: nine white, two black, three white, two black, two white,
        // two black.
        setting._color_Level1 = new[] { W, W, W, W, W, W, W, W, W, K, K, W, W, W, K, K, W, W, K, K };
        setting._isGameover = true;
        setting._speed = 0.5f;
        setting._distance = 1.6f;

        // The player starts at x -4.
        PlayerObject player = Make.Add<PlayerObject>(null, "Player", -4f);
        GameObject body = player._playerBody = Make.Obj(player.gameObject, "Body");
        player.tag = "Player";
        player.gameObject.AddComponent<Rigidbody2D>();
        Make.Collider(player.gameObject, 0.5f, 0.5f);
        player._animation = Make.Clip(Make.Obj(body, "Jump"), "PlayerJumpAnimation", 0.5f);
        GameObject jump = player._animation.gameObject;
        // The White and Black renderers sit on the Jump object under Body, which also holds the
        // jump clip.
        player._spriteRenderer = new[] { Make.Add<SpriteRenderer>(jump, "White"), Make.Add<SpriteRenderer>(jump, "Black") };
        player._prticleSystems = Make.Particle(player.gameObject, "Trail");
        player._prticleRenderer = player._prticleSystems.gameObject.AddComponent<ParticleSystemRenderer>();
        player._changeParticle = Make.Particle(player.gameObject, "ChangeFx");

        PlayerController touch = Make.Add<PlayerController>(null, "TouchArea");
        touch._playerObject = player;
        // TouchArea gets a 100 by 100 collider.
        Make.Collider(touch.gameObject, 100f, 100f);

        BoxManager boxes = Make.Add<BoxManager>(null, "BoxManager");
        boxes._boxPrefab = Resources.Load(Prefabs.Box) as GameObject;
        // The box start point is 1.5 below the BoxManager, which sits at the origin.
        boxes._startPosition = Make.Obj(boxes.gameObject, "StartPosition", 0f, -1.5f).transform;
        boxes._playerObject = player;

        CameraManager cameras = Make.Add<CameraManager>(null, "CameraManager");
        cameras._playerObject = player;
        GameObject main = Make.Obj(cameras.gameObject, "Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.AddComponent<CameraAspect>();
        cameras._camera = main.transform;
        // The render-texture camera starts inactive.
        cameras._renderTextureCamera = Make.Add<Camera>(cameras.gameObject, "RenderTextureCamera", 0f, 0f, false).gameObject;

        BackgroundManager background = Make.Add<BackgroundManager>(null, "BackgroundManager");
        BackgroundLayer layer = Make.Add<BackgroundLayer>(background.gameObject, "BackgroundLayer");
        // Four tiles at x 0, 8, 16 and 24; _objectDistance is given the same 8 as that spacing.
        layer._objectDistance = 8f;
        layer._backgrounds = new Background[4];
        for (int i = 0; i < 4; i++)
        {
            Background tile = layer._backgrounds[i] = Make.Add<Background>(layer.gameObject, "Background" + i, 8f * i);
            tile._index = i;
            // Each tile gets a collider 1 wide and 100 tall.
            Make.Collider(tile.gameObject, 1f, 100f);
        }
        background._backgroundLayer = new[] { layer };

        GameObject cam = Make.UIRoot("UIRoot_InGame", scene, out UIRoot_InGame root);
        cameras._uiRoot = root;
        // A hidden UI_Waiting sprite is built directly here, apart from the UI_Waiting prefab
        // registered in Prefabs.
        Make.Sprite(cam, "UI_Waiting", 0f, 0f, "waiting", false);
        root._goldIcon = Make.Sprite(cam, "GoldIcon", -300f, 580f, "icon_gold");
        root._goldLabel = Make.Label(cam, "GoldLabel", -240f, 580f);
        root._currentLevelLabel = Make.Label(cam, "LevelLabel", 0f, 580f);
        // The level label's scale tween goes to 1.3 in PingPong style.
        Make.Tween<TweenScale>(root._currentLevelLabel.gameObject, Vector3.one, Vector3.one * 1.3f).style = UITweener.Style.PingPong;
        root._currentScoreLabel = Make.Label(cam, "ScoreLabel", 0f, 500f);
        root._puaseButton = Make.Button(cam, "PauseButton", 300f, 580f, root, "OnClick_Pause");

        // The start popup is inactive until shown; its TapButton calls OnClick_Tap.
        UI_StartPopup start = root._uiStartPopup = Make.Add<UI_StartPopup>(cam, "UI_StartPopup", 0f, 0f, false);
        Make.Label(start.gameObject, "TapLabel", 0f, -200f, "TAP TO START");
        Make.Button(start.gameObject, "TapButton", 0f, 0f, start, "OnClick_Tap");
        root._uiResultPopup = Result(cam);
        // InGame builds its own Settings popup with the same layout as the lobby's.
        root._uiSettingPopup = Settings(cam);

        // The share UI has its own root with no scene link. It holds the hidden ShareCamera panel
        // and a camera tagged ShareCamera.
        GameObject shareRoot = Make.Obj(null, "UIRootShareCamera");
        shareRoot.AddComponent<UIRoot>();
        ShareCamera share = Make.Add<ShareCamera>(shareRoot, "ShareCamera", 0f, 0f, false);
        share._currentLevelLabel = Make.Label(share.gameObject, "ShareLevelLabel", 0f, 200f);
        share._currentScoreLabel = Make.Label(share.gameObject, "ShareScoreLabel", 0f, 100f);
        Make.Buttons(share.gameObject, share, -150f, -400f, 300f, 0f, "SendShareButton:OnClick_Share", "ShareBackButton:OnClick_Back");
        GameObject shot = Make.Obj(shareRoot, "ShareRenderCamera");
        shot.tag = "ShareCamera";
        shot.AddComponent<Camera>();
    }

    private static UI_Result Result(GameObject parent)
    {
        UI_Result result = Make.Add<UI_Result>(parent, "UI_Result", 0f, 0f, false);
        GameObject go = result.gameObject;
        // Make.Popup slides popups up from y -1280, but the result slides down from y 1280.
        // Reaching the end of its tween calls OnTweenPositionEnd.
        result._tweenPosition = Make.Tween<TweenPosition>(go, new Vector3(0f, 1280f, 0f), Vector3.zero);
        result._tweenPosition.onFinished.Add(new EventDelegate(result, "OnTweenPositionEnd"));
        result._uiLevelCount = Make.Label(go, "LevelCountLabel", 0f, 450f);
        result._uiBestScore = Make.Label(go, "BestScoreLabel", 0f, 350f);
        result._uiPlayScore = Make.Label(go, "PlayScoreLabel", 0f, 250f);
        result._uiPlayGold = Make.Label(go, "PlayGoldLabel", 0f, 150f);
        UI_MiniMap map = result._uiMiniMap = Make.Add<UI_MiniMap>(go, "UI_MiniMap", -226f, 50f);
        // Relative to the minimap, the start label is at x -60, the end label at 512, and
        // MiniPlayer at 0.
        map._startLevel = Make.Label(map.gameObject, "StartLevelLabel", -60f, 0f);
        map._endLevel = Make.Label(map.gameObject, "EndLevelLabel", 512f, 0f);
        map._miniPlayerl = Make.Sprite(map.gameObject, "MiniPlayer", 0f, 0f, "mini_player").gameObject;
        result._uiNewIcon = Make.Sprite(go, "NewIcon", 250f, -80f, "icon_new").gameObject;
        result._rewardEnableButton = Make.Button(go, "RewardButton", 0f, -100f, result, "OnClick_RewardAds").gameObject;
        // The reward button and its used-state sprite share the spot (0, -100).
        result._rewardDisableButton = Make.Sprite(go, "RewardUsed", 0f, -100f, "reward_used").gameObject;
        // Home, Restart and Share sit at x -200, 0 and 200 on y -250.
        Make.Buttons(go, result, -200f, -250f, 200f, 0f, "HomeButton:OnClick_Home", "RestartButton:OnClick_ReStart", "ShareButton:OnClick_Share");
        // Bottom row at y -450 with x -300, -150, 0 and 150; only the NoAds button is kept in a
        // field.
        UIButton[] bottom = Make.Buttons(go, result, -300f, -450f, 150f, 0f, "NoAdsButton:OnClick_NoAds", "RankingButton:OnClick_Ranking",
            "ReviewButton:OnClick_Review", "SettingsButton:OnClick_Settings");
        result._uiNoAdsButton = bottom[0].gameObject;
        return result;
    }
}
