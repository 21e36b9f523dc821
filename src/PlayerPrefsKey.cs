/// <summary>
/// Holds the string keys used to store the user number, sound settings and push setting in
/// PlayerPrefs.
/// </summary>
public static class PlayerPrefsKey
{
	public static readonly string USER_NO = "USER_NO";

	public static readonly string SOUND_BGM = "SOUND_BGM";

	public static readonly string SOUND_BGM_VOLUME = "SOUND_BGM_VOLUME";

	public static readonly string SOUND_SFX = "SOUND_SFX";

	public static readonly string PUSH_SETTING_KEY = "PUSH_SETTING_KEY";
}
