// Stand-in for the audio plugin's AudioController (the Audio Toolkit plugin for Unity).
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static readonly List<(string name, string category, float volume)> Played = new List<(string name, string category, float volume)>();

    private static readonly Dictionary<string, float> _categoryVolumes = new Dictionary<string, float>();

    public static string CurrentMusic { get; private set; }

    /// <summary>
    /// Only records the call, always as SFX; the real AudioController plays the item under its
    /// configured category.
    /// </summary>
    public static void Play(string name)
    {
        Played.Add((name, "SFX", GetCategoryVolume("SFX")));
    }

    public static void PlayMusic(string name, float volume = 1f)
    {
        CurrentMusic = name;
        float playedVolume = GetCategoryVolume("BGM") * volume;
        Played.Add((name, "BGM", playedVolume));
        Debug.Log("[AudioController] PlayMusic " + name + " at volume " + playedVolume);
    }

    public static bool IsPlaying(string name)
    {
        return name == CurrentMusic;
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        _categoryVolumes[category] = volume;
        Debug.Log("[AudioController] SetCategoryVolume " + category + " " + volume);
    }

    public static float GetCategoryVolume(string category)
    {
        return _categoryVolumes.TryGetValue(category, out float volume) ? volume : 1f;
    }

    public static void ResetState()
    {
        Played.Clear();
        _categoryVolumes.Clear();
        CurrentMusic = null;
    }
}
