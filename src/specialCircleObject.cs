/*
 * Follows the center of the parent's BoxCollider, 15 units further along z, with rotation held at
 * zero so parent rotation is ignored.
 */
using UnityEngine;

public class specialCircleObject : MonoBehaviour {
	BoxCollider colliderBox;
	Vector3 colliderCenter;

	void Start () {
		colliderBox = ((BoxCollider)transform.parent.GetComponent("BoxCollider"));
	}
	
	void Update () {
	}
	void LateUpdate ()
	{
		colliderCenter = colliderBox.bounds.center;
		transform.position = new Vector3(colliderCenter.x,colliderCenter.y, colliderCenter.z + 15);
		transform.eulerAngles = Vector3.zero;
	}
}
