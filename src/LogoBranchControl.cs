using UnityEngine;

/// <summary>
/// Puts the current branch's logo prefab under this object at unit scale.
/// </summary>
public class LogoBranchControl : MonoBehaviour {
	GameObject logo;
	// Use this for initialization
	void Start () {
		logo = (GameObject)Instantiate(GameCenter.GD.nowLogo);
		logo.transform.parent = transform;
		logo.transform.localScale = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
