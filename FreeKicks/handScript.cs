/*
 * Sets the object's "Take 001" animation to loop and cross-fades into it at start.
 */
using UnityEngine;

public class handScript : MonoBehaviour {
	void Start()
	{
		animation["Take 001"].wrapMode = WrapMode.Loop;
		animation.CrossFade("Take 001");
	}

}
