/*
 * Tutorial overlay that destroys its own object when closed.
 */
using UnityEngine;

public class UI_Tutorial : MonoBehaviour
{
    public void OnClick_Close()
    {
        Destroy(gameObject);
    }
}
