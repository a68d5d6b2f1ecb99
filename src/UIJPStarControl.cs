/*
 * Daily jackpot-star widget. UpdataJPStarStatus reads GameCenter.JPStarDailStatus, shows the
 * countdown, the consumption progress and each star's state, and remembers which star can be
 * opened. onUserOpenJPStar passes that star to jpStartClient, or opens the rules when none is
 * ready, and ResultForAutoJPStarDialRoll hands dial results to jackPotControl.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIJPStarControl : MonoBehaviour {

	public GameObject		holder;
	public GameObject		ruleHolder;
	public UILabel 			timeLabel;
	public UIProgressBar	nowStarProgress;
	public GameObject		jpEff;
	public UISprite[]		stars;
	public JackPotControl	jackPotControl;
	public PostOfficeClientForJPStarStatus	jpStartClient;

	/// <summary>
	/// Position in status.starList of a star with oper_type 2, or -1 when there is none; when
	/// several qualify, the last one wins.
	/// </summary>
	private int				starIndex = -1;
	JPStarStatus 			status;
	TweenScale				ts;

	void Awake(){
		ts = holder.GetComponent<TweenScale>();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenJPStarRule(){
		ruleHolder.SetActive(true);
	}

	public void CloseJPStarRule(){
		ruleHolder.SetActive(false);
	}

	public void UpdataJPStarStatus(){
		// Not updated in PvP scenes or in the PVENewbie scene.
		if(GameCenter.IsPvpGameScene() || GameCenter.NowSceneInfo.type == SceneDetailType.PVENewbie) return;
		status = GameCenter.JPStarDailStatus;
		if(status != null && status.isStartCounting){
			if(!holder.activeSelf) holder.SetActive(true);
			Vector3 	eta 				 = status.getETA();
			// E.g. 30 of 120 consumed gives 0.25.
			nowStarProgress.value			 = (float)(status.nowStar.cur_consume) / (float)(status.nowStar.limit_consume);
			timeLabel.text 					 = ((int)(eta.x)).ToString("D2") + ":" + ((int)(eta.y)).ToString("D2") + ":" + ((int)(eta.z)).ToString("D2");
			starIndex							 = -1;
			for(int i = 0;i < status.starList.Length;i ++){
				// Star indexes in the list are 1-based.
				int index					= status.starList[i].index - 1;
				stars[index].spriteName		= status.starList[i].oper_type == 3 ? "Lotto_00" : "Lotto_01";
				// Stars are visible only for oper_type above 1; type 3 uses the first sprite and
				// every other type the second.
				stars[index].gameObject.SetActive(status.starList[i].oper_type > 1);
				if(status.starList[i].oper_type == 2){
					starIndex						= i;
				}
			}
			jpEff.SetActive(starIndex != -1);
			ts.enabled 						 = starIndex != -1;
			// Disabling the tween can leave the holder at a mid-animation scale, so it is put back
			// to one.
			if(!ts.enabled && holder.transform.localScale != Vector3.one){
				holder.transform.localScale	= Vector3.one;
			}
		}
	}

	public void ResultForAutoJPStarDialRoll(int type,DialItemInfo[] list,string result){
		List<DailyDialItemInfo> listD = new List<DailyDialItemInfo>();
		foreach(DialItemInfo i in list){
			listD.Add(new DailyDialItemInfo(i));
		}
		// Type 0 or 1 sets the first flag, and type 1 or 2 sets the last.
		jackPotControl.ShowPanel(type == 0 || type == 1,listD.ToArray(),result,type == 1 || type == 2);
	}

	public void onUserOpenJPStar(){
		if(starIndex != -1){
			jpStartClient.onUserOpenJPStar(starIndex);
		}else{
			OpenJPStarRule();
		}
	}
}
