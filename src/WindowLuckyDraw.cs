/*
 * Shows one lottery tier at a time: progress toward the tier's pool, hits against the hit limit,
 * and a prize list that pops in item by item. Tiers are 1-based for UpdateLuckyDraw and nowIndex,
 * but 0-based for `buttons` and `lotteryInfoes`. Each tier button carries its number in its
 * GameObject name.
 */
using UnityEngine;
using System.Collections;

public class WindowLuckyDraw : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel hitPrizeLabel;

	public UIProgressBar scoreProgress;
	public UILabel scoreLabel;

	public UIProgressBar hitProgress;
	public UILabel hitLabel;

	public UIButton buttonDraw;
	public UIButton buttonBook;

	public UILuckyDrawItem[] items;
	public UIToggle[] buttons;

	public GameObject book;

	public WindowDrawResult windowDrawResult;

	private LotteryInfo nowInfo;
	/// <summary>
	/// The 1-based tier on screen. Clicking that same tier again is ignored.
	/// </summary>
	private int nowIndex;

	void Start () {
		for(int i=0; i<buttons.Length; i++)
			UIEventListener.Get(buttons[i].gameObject).onClick = buttonOnClick;
	}
	
	void Update () {
	}

	/// <summary>
	/// 打开抽奖，默认更新第一个或者最后一个
	/// </summary>
	public void ShowLuckDraw(){
		StopAllCoroutines();

		// Picks the highest tier whose poolSize the prize total has reached. With pools 100, 300
		// and 600 and a prize of 350, i = 1, so tier 2 is shown and buttons[1] is checked. Below
		// every pool, tier 1 is shown.
		for(int i=GameCenter.GD.lotteryInfoes.Count-1; i>=0; i--){
			if(GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[i].poolSize){
				UpdateLuckyDraw(i+1);
				buttons[i].value = true;
				nowIndex = i + 1;
				return;
			}
		}

		UpdateLuckyDraw(1);
		buttons[0].value = true;
		nowIndex = 1;
	}
	
	IEnumerator showRewardsEffect() {

		yield return new WaitForSeconds(0.1f);

		for(int i=0; i<items.Length; i++){
			yield return new WaitForSeconds(0.03f);
			items[i].gameObject.SetActive(true);
			iTween.ScaleFrom(items[i].gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		}
	}

	/// <summary>
	/// 更新当前内容
	/// </summary>
	/// <param name="index">Index.</param>
	public void UpdateLuckyDraw(int index){

		windowDrawResult.SetLotteryIndex(index);

		var info = GameCenter.GD.GetLotteryInfoByIndex(index);
		nowInfo = info;

		float prizeCount = GameCenter.NowUser.LotteryFishHitPrize;
		float poolSize = info.poolSize;
		float hitCount = GameCenter.NowUser.LotteryFishHitCount;
		float hitLimit = GameCenter.NowUser.LotteryFishHitLimit;
        // The clamp affects only the bar and label. The button test below uses the raw counts.
        if(hitCount > hitLimit)
			hitCount = hitLimit;

		hitProgress.value = hitCount / hitLimit;
		hitLabel.text = hitCount.ToString("f0") + "/" + hitLimit.ToString("f0");

		// The draw button appears only once the hit limit is reached, and is enabled only if the
		// prize also covers the pool. Before that, the book button replaces it.
		if(GameCenter.NowUser.LotteryFishHitCount >= GameCenter.NowUser.LotteryFishHitLimit){

			if(GameCenter.NowUser.LotteryFishHitPrize >= info.poolSize){
				buttonDraw.isEnabled = true;
				buttonDraw.gameObject.SetActive(true);
				buttonBook.gameObject.SetActive(false);
			}
			else{
				buttonDraw.isEnabled = false;
				buttonDraw.gameObject.SetActive(true);
				buttonBook.gameObject.SetActive(false);
			}
		}
		else{
			buttonDraw.isEnabled = false;
			buttonDraw.gameObject.SetActive(false);
			buttonBook.gameObject.SetActive(true);
		}

		nameLabel.text = info.name;
		hitPrizeLabel.text = prizeCount.ToString("f0");

		scoreLabel.text = prizeCount.ToString("f0") + "/" + poolSize.ToString("f0");
		scoreProgress.value = prizeCount / poolSize;

		for(int i=0; i<items.Length; i++){
			items[i].UpdateItem(info.prizeList[i]);
			items[i].transform.localScale = Vector3.one;
			// Items start hidden at full scale so showRewardsEffect can reveal each one 0.03 s
			// apart after a 0.1 s pause.
			items[i].gameObject.SetActive(false);
		}

		StartCoroutine("showRewardsEffect");

	}

	void buttonOnClick(GameObject go){
		// A button named "Button3" gives tier 3.
		var index = int.Parse(go.name.Substring("Button".Length));
		if(nowIndex != index){
			nowIndex = index;
			UpdateLuckyDraw(index);
		}
	}

	/// <summary>
	/// 转盘抽奖
	/// </summary>
	public void OpenLottey(){
		// Repeats the pool check, then hands the current tier to the result window and hides this
		// one.
		if(GameCenter.NowUser.LotteryFishHitPrize >= nowInfo.poolSize){
			windowDrawResult.gameObject.SetActive(true);
			windowDrawResult.UpdateItem(nowInfo);
			gameObject.SetActive(false);
		}
	}
	
	public void OpenBook(){
		book.SetActive(true);
	}
}
