using Pixel;

/// <summary>
/// One dialog row; the texts are Localization keys and yesPosition is "left" or "right".
/// </summary>
public class DialogData : AbstractData
{
    public readonly string id;
    public readonly string description;
    public readonly string yesButtonText;
    public readonly string noButtonText;
    public readonly string yesPosition;

    public DialogData()
    { }

    public override string GetKey()
    {
        return id;
    }
}
