/*
 * Shows one pond fish's name, sale value, passive description, hunger bar and icon, and can spawn
 * that fish's model under fishNode.
 */
using UnityEngine;

public class UIFishPoundItem : MonoBehaviour
{
	public UISprite fishIcon;
	public UILabel namelabel;
	public UILabel coinLabel;
	public UILabel infoLabel;
	public UIProgressBar hungryProgress;
	public Transform fishNode;

	public int nowIndex;

	public PoundFish nowFish;

	private GameObject nowFishGo;

	void Start ()
	{
	
	}

	public void UpdatePoundFish (GameObject go, int index, int realIndex, PoundFish fish)
	{
		nowIndex = realIndex;
		nowFish = fish;
		UpdatePoundFish (fish);
	}

	public void UpdatePoundFish (PoundFish fish)
	{
		nowFish = fish;
		namelabel.text = GameCenter.GD.GetFishInfo (fish.fishType).name;
		coinLabel.text = fish.saleValue.ToString ();
		infoLabel.text = fish.passivityDesc;

		float hunger = fish.curHunger;
		float fullHunger = fish.fullHunger;
		// Bar fill is curHunger divided by fullHunger; for example, 30 of 120 gives 0.25.
		hungryProgress.value = (hunger) / (fullHunger);
		fishIcon.spriteName = fish.fishType;
		fishIcon.MakePixelPerfect ();
	}

	public void CreatFish (string id)
	{
		// Any previous model is destroyed first, so a null or empty id just clears the view.
		if (nowFishGo != null) {
			Destroy (nowFishGo);
		}
		if (!string.IsNullOrEmpty (id)) {
			nowFishGo = Instantiate (GameCenter.GD.GetFishPrefab (id)) as GameObject;
			nowFishGo.transform.parent = fishNode;
			// Layer 5 is Unity's built-in UI layer. Every child transform is moved as well, so the
			// whole model sits on that layer and not only its root.
			nowFishGo.layer = 5;
			Transform[] children1 = nowFishGo.GetComponentsInChildren<Transform> ();
			foreach (var item in children1) {
				item.gameObject.layer = 5;
			}

			nowFishGo.transform.localScale = Vector3.one * GameCenter.GD.GetPoolFishShowInfo (id).sizeOnPanel;
			nowFishGo.transform.localPosition = new Vector3 (0, 0, -300);
		}
	}

	public int GetRealIndex ()
	{
		return nowIndex;
	}
}
