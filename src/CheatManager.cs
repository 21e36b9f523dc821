using UnityEngine;

/// <summary>
/// Has no behaviour yet; both Unity callbacks are empty.
/// </summary>
public class CheatManager : MonoBehaviour
{
    // Use this for initialization
    private void Start ()
    {
    }
	
	// Update is called once per frame
	private void Update ()
    {
    }
}
