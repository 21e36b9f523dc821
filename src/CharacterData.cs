using Pixel;

/// <summary>
/// One character row: unlocked at openLevel, bought for cost gold, drawn from imageName.
/// </summary>
public class CharacterData : AbstractData
{
    public readonly int id;
    public readonly string imageName;
    public readonly int cost;
    public readonly string characterName;
    public readonly int openLevel;

    public CharacterData()
    { }

    public override string GetKey()
    {
        return id.ToString();
    }
}
