/*
 * Intro-scene UI root; it only runs the base InitComponents in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRoot_Intro : UIRoot_Base
{
    public IntroScene _SceneOwner { get { return _sceneOwner as IntroScene; } }

    void Awake()
    {
		InitComponents();
    }

	void Start () {
	}
}
