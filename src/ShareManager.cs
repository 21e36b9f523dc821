/*
 * Captures a centered region of the screen after rendering the camera tagged ShareCamera. The
 * capture is kept as a texture and written as a PNG under the persistent data path.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ShareManager : MonoSingleton<ShareManager>
{
    Texture2D _screenShot;

    string shareImage = "ShareImage.png";

    public IEnumerator TakeScreenShot()
    {
        Camera camera = GameObject.FindGameObjectWithTag("ShareCamera").GetComponent<Camera>();
        Rect pixelRect = camera.pixelRect;

        float width = Screen.width;

        // Width shrinks for wider aspect ratios and stays full above 0.75. For example, 1080x1920
        // (aspect 0.5625) keeps width 1080 and height about 861, centered at y about 530.
        if (Camera.main.aspect <= 0.563f)
        {
            width = Screen.width;
        }
        else if (Camera.main.aspect <= 0.667f)
        {
            width = Screen.width * 0.844f;
        }
        else if (Camera.main.aspect <= 0.75f)
        {
            width = Screen.width * 0.75f;
        }

        float height = width * 0.797f;

        float positionX = Screen.width / 2f - width / 2f;
        float positionY = Screen.height / 2f - height / 2f;

        pixelRect = new Rect(positionX, positionY, width, height);
        
        // The method must be started as a coroutine; it waits for the end of the frame before
        // reading pixels so the screen buffer is complete.
        yield return new WaitForEndOfFrame();

        camera.Render();

        _screenShot = new Texture2D((int)pixelRect.width, (int)pixelRect.height, TextureFormat.ARGB32, false);
        _screenShot.ReadPixels(pixelRect, 0, 0);
        _screenShot.Apply();
        byte[] bytes = _screenShot.EncodeToPNG();

        string path = Application.persistentDataPath + "/" + shareImage;
        File.WriteAllBytes(path, bytes);
    }

    public Texture2D GetScreenShot()
    {
        return _screenShot;
    }
}
