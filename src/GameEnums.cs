/// <summary>
/// 씬 타입
/// </summary>
public enum SCENE_TYPE
{
    BaseScene,

    IntroScene,
    TitleScene,
    LobbyScene,

    LoadingScene,

    InGameScene
}

/// <summary>
/// 로딩 방식 
/// </summary>
public enum LOADING_STYLE
{
    Default,
	CenterMask,
	CircleMask,
    /// <summary>
    /// Max comes after the real styles, so its value, 3, equals the number of styles before it.
    /// </summary>
    Max
}

public enum E_PLAYER_STATE
{
    NONE,
    READY,
    PLAYING,
    DIE
}

public enum INGAME_STATE
{
	NONE,
	INIT,
	READY,
	PLAYING,
	GAMEOVER
}

public enum E_COLOR
{
    NONE,
    BLACK,
    WHITE
}

public enum E_BOX_TYPE
{
    BASE,
    JUMPx2,
    REVERSE,
    COLOR_REVERSE,
    /// <summary>
    /// NONE is last here, so an unset E_BOX_TYPE defaults to BASE (0), not NONE.
    /// </summary>
    NONE
}

public enum E_BOX_STATE
{
    NONE,
    READY,
    COMPLETE,
    DESTROY
}

public enum E_DEGREE
{
    DEGREE_1,
    DEGREE_2,
    DEGREE_3
}

public enum E_PIVOT
{
    CENTER,
    UP,
    DOWN
}
