using UnityEngine;

[System.Serializable]
public class BendingSegment{
	
	public Transform firstTransform;
	public Transform lastTransform;
	
	public float thresholdAngleDifference;
	
	public float bendingMultiplier = 0.6f;
	
	public float maxAngleDifference = 30.0f;
	public float maxBendingAngle = 80.0f;
	public float responsiveness = 5.0f;
	
	/// <summary>
	/// The fields below are runtime working state. They are not saved with the scene.
	/// </summary>
	[System.NonSerialized]
	internal float angleH;	//horizontal angle between firstT and lastT
	[System.NonSerialized]
	internal float angleV;	//vertical angle between firstT and lastT
	
	//member variables for IK calculation
	[System.NonSerialized]
	internal Vector3 dirUp;
	[System.NonSerialized]
	internal Vector3 referenceLookDir;
	[System.NonSerialized]
	internal Vector3 referenceUpDir;
	
	[System.NonSerialized]
	internal int chainLength;	//length of the section to be affected by IK
	
	[System.NonSerialized]
	internal Quaternion[] origRotations;
	
}
