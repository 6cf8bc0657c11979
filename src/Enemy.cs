/*
 * Caches the transform in Awake for subclasses; each enemy defines Dead.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour {

	[HideInInspector]
	public Transform thisTransform;

	void Awake () {
		thisTransform = transform;
	}

	public abstract void Dead();
}
