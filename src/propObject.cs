/*
 * Keeps a marker sign placed on its parent's BoxCollider each LateUpdate: in the FishPool state it
 * takes local position and scale from the posWithScale entry for the current fish stage, skipping
 * stages without an entry. Its rotation is zeroed every frame.
 */
using UnityEngine;

public class propObject : MonoBehaviour {
	public Vector3 itemSignPos;
	public Vector3 itemSignScale;
	public FishItemSignPosWithScale[] posWithScale;
	public PoolFishStage fishStage;
	BoxCollider colliderBox;
	Vector3 colliderCenter;
	Transform helpNode;
	
	void Start () {
		colliderBox = ((BoxCollider)transform.parent.GetComponent("BoxCollider"));
		if(!GameCenter.IsState(SystemStatus.FishPool))
		{
			// Outside FishPool a zero itemSignScale keeps the prefab scale enlarged by 10%.
			if(itemSignScale != Vector3.zero)
				transform.localScale = itemSignScale;
			else
				transform.localScale *= 1.1f;
		}
	}

	void Update () {
	}
	
	void LateUpdate ()
	{
		colliderCenter = colliderBox.bounds.center;

		// Outside FishPool, the sign sits at the collider center plus itemSignPos.x, plus
		// itemSignPos.y or 4 when that is not positive, and 15 less in z.
		if(GameCenter.IsState(SystemStatus.FishPool))
		{
			switch(fishStage)
			{
			case PoolFishStage.Baby:
				if(posWithScale.Length > 0)
				{
					transform.localPosition = posWithScale[0].signPos;
					transform.localScale = Vector3.one * posWithScale[0].signScale;
				}
				break;
			case PoolFishStage.Adult:
				if(posWithScale.Length > 1)
				{
					transform.localPosition = posWithScale[1].signPos;
					transform.localScale = Vector3.one * posWithScale[1].signScale;
				}
				break;
			case PoolFishStage.Old:
				if(posWithScale.Length > 2)
				{
					transform.localPosition = posWithScale[2].signPos;
					transform.localScale = Vector3.one * posWithScale[2].signScale;
				}
				break;
			}
		}
		else
			transform.position = new Vector3(colliderCenter.x + itemSignPos.x,colliderCenter.y + (itemSignPos.y>0?itemSignPos.y:4f), colliderCenter.z - 15);
		transform.eulerAngles = Vector3.zero;
	}
}
