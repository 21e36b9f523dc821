/*
 * Provides a no-op OnUpdate(dt) for subclasses to override, plus Show to toggle the object.
 */
using UnityEngine;

public interface IUpdatableObject
{
	void OnUpdate(float dt);
}

public class UpdatableMonoBehaviour : MonoBehaviour, IUpdatableObject
{
	virtual public void OnUpdate(float dt)
	{
	}

	public void Show(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
