// Stand-in for NGUI's UIButton, UICamera, UIRoot and UIGrid (the NGUI UI plugin for Unity).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// A plain flag here; in NGUI, isEnabled reads and sets the enabled state of the button's
    /// collider.
    /// </summary>
    public bool isEnabled = true;

    private void OnClick()
    {
        if (!isEnabled)
        {
            return;
        }
        UICamera camera = GetComponentInParent<UICamera>();
        UICamera.current = camera != null ? camera : FindObjectOfType<UICamera>();
        EventDelegate.Execute(onClick);
    }
}

public class UICamera : MonoBehaviour
{
    public static UICamera current;

    public static Camera mainCamera
    {
        get { return FindObjectOfType<UICamera>().GetComponent<Camera>(); }
    }
}

public class UIRoot : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0f);
            index++;
        }
    }
}
