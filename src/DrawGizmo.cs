/*
 * Editor aid that draws a red sphere of radius _scale while the object is selected.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour {

	public float _scale = 1.0f;

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere (transform.position, _scale);
	}
}
