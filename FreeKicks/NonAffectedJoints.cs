/*
 * Pairs a joint transform with a float effect value, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class NonAffectedJoints{
	public Transform joint;
	public float effect;
}
