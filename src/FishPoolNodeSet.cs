using UnityEngine;

/// <summary>
/// The swim targets of pond fish: each child is a node, and getOneNode picks one at random.
/// </summary>
public class FishPoolNodeSet : MonoBehaviour
{
	public Transform getOneNode ()
	{
		return transform.GetChild (Random.Range (0, transform.childCount));
	}
}
