using UnityEngine;

/// <summary>
/// Rank list item adding an index label to UIItem.
/// </summary>
public class UIRankItem : UIItem {

	public UILabel indexLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
