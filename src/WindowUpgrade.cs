/*
 * Lists weapon upgrade tiers for the user's gun value and plays an effect over the active tier,
 * then refreshes the list two seconds later.
 */
using UnityEngine;
using System.Collections;

public class WindowUpgrade : MonoBehaviour {

	public UIUpgradeItem[] items;
	public GameObject upgradeEffect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpgradeEffect()
	{
		foreach(UIUpgradeItem item in items)
		{
			if(item.effect.activeSelf)
			{
				Vector3 tempV = item.transform.localPosition;
				upgradeEffect.transform.localPosition = new Vector3(tempV.x,-50,0);
				upgradeEffect.SetActive(true);
				StartCoroutine("waitEffectEnd");
			}
		}
	}

	public void UpdateUpgradeItems()
	{
		upgradeEffect.SetActive(false);
		int index  = -1;
		WeaponUpgradeInfo[] infos = GameCenter.GD.GetWeaponUpgradeInfoList(GameCenter.NowUser.maxGunValue,out index);
		for(int i = 0; i< items.Length; i ++)
		{
			// Item i is current when it equals index. Its last argument is true when it is below
			// index or index is -1. Example: index 2 sets it for items 0 and 1, and item 2 is
			// current.
			items[i].UpdateItem(infos[i],i == index, index == -1 || i<index);
		}
	}

	IEnumerator waitEffectEnd()
	{
		upgradeEffect.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		UpdateUpgradeItems();

	}

}
