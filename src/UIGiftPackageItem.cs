using UnityEngine;

public class UIGiftPackageItem : MonoBehaviour {


	public UISprite titleSp;
	public UILabel costLabel;
	public int type;
	public int value;


	// Use this for initialization
	void Start () {
		// Only the 100 value has a dedicated title sprite and price text; other values keep
		// whatever the prefab shows.
		if(value == 100){
			titleSp.spriteName = "SPackageTitle_" + value.ToString();
			costLabel.text = "现价：" + value.ToString() + "元";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
