using UnityEngine;

/// <summary>
/// Per-branch payment hook that does nothing in either callback.
/// </summary>
public class PaymentBranchControl : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
