using System;
using UnityEngine;


#region InspectorProperties

/// <summary>
/// Available audio mixer channels
/// </summary>
public enum AudioChannelType
{
    Default,
    Music,
    Ambience
}

/// <summary>
/// Types of subitem
/// </summary>
public enum AudioSubItemType
{
    Clip,
    Item
}

/// <summary>
/// Methods used to pick a subitem
/// </summary>
public enum AudioPickSubItemMode
{
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst,
    RandomNotSameTwiceOddsEvens
}
#endregion
