// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite and UI2DSprite (the NGUI UI plugin for Unity).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text;

    public void ProcessText()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;

    public void MakePixelPerfect()
    {
    }
}
