/*
 * Tracks the center of the parent FishControl's main collider at z 0, held unrotated.
 */
using UnityEngine;

public class targetFrameObject : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}
	
	void LateUpdate ()
	{
		Vector3 colliderCenter = ((transform.parent.GetComponent<FishControl>()).MainBoxCollider).bounds.center;
		transform.position = new Vector3(colliderCenter.x ,colliderCenter.y , 0);
		transform.eulerAngles = Vector3.zero;
	}
}
