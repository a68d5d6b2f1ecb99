using UnityEngine;

public class JackPoolControl : MonoBehaviour {
	public GameObject holder;
	public UIItem item;
	public UIProgressBar progressbar;
	// Use this for initialization
	void Start () {
		// The jackpot display is hidden in PVENewbie scenes.
		holder.SetActive (GameCenter.NowSceneInfo.type != SceneDetailType.PVENewbie);
	}
	
	// Update is called once per frame
	void Update () {
		// The item and the progress value are polled every frame rather than pushed on change.
		item.UpdateItem(GameCenter.jackPotItem, true);
		progressbar.value = GameCenter.jackPotprogress;
	}

	void setPrizePoolValue(){
	}
}
