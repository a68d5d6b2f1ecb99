/*
 * Fills the PVP grand prize panel from a PvpGrandQueryInfo: the player's score and rank, the week
 * champion, the top reward from sign-up entry 5, the entry fee and the day's ranking lists.
 * Joining needs the event to be open and the player's max gun value to reach that entry's
 * requirement.
 */
using UnityEngine;

public class UIPVPGrand : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	
	public UILabel dateLabel;
	public UILabel topNameLabel;
	public UILabel topScoreLabel;
	public UIItem topRewardItem;
	
	public UILabel costLabel;
	public UILabel timeLabel;
	
	public UIButton buttonJoin;
	public UILabel buttonJoinLabel;
	
	public GameObject rankView;
	public GameObject noRankHolder;
	
	public GameObject ruleHolder;
	
	public PVPRankItemManager manager;
	public UIGrandRankItem[] items;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void UpdatePVPGrandInfo(PvpGrandQueryInfo grandInfo)
	{
		PvpSignUpInfo signInfo = GameCenter.GD.GetPvpSignUpInfo(5);
		int needValue = signInfo.requireGunValue;
		nameLabel.text = GameCenter.NowUser.userNickname;
		scoreLabel.text = grandInfo.selfScore.ToString();
		// A self index of 0 or below shows the unranked text instead of a number.
		rankLabel.text = grandInfo.selfIndex > 0 ? grandInfo.selfIndex.ToString() : "未排名";
		
		dateLabel.text = grandInfo.month + "月" + grandInfo.day + "日";
		topNameLabel.text = grandInfo.weekChampName != null ? grandInfo.weekChampName : "--";
		topScoreLabel.text = grandInfo.weekChampScore > 0 ? grandInfo.weekChampScore.ToString() : "--";
		topRewardItem.UpdateItem(signInfo.rewardList[0],false);
		// This must run after UpdateItem has written the count; it prefixes the count, so "10"
		// becomes "x10".
		topRewardItem.countLabel.text = "x" + topRewardItem.countLabel.text;
		
		costLabel.text = grandInfo.signUpFee.ToString();
		
		manager.SetNameList(grandInfo.dayNameList);
		manager.SetScoreList(grandInfo.dayScoreList);
		
		
		// The label depends only on gun value, so a closed event with enough gun value shows the
		// sign-up text on a disabled button.
		buttonJoin.isEnabled = grandInfo.isOpen && GameCenter.NowUser.maxGunValue >= needValue;
		buttonJoinLabel.text = (GameCenter.NowUser.maxGunValue >= needValue) ? "报名参赛" : "需解锁" + needValue + "倍炮台";
		
		rankView.SetActive(grandInfo.isOpen);
		noRankHolder.SetActive(!grandInfo.isOpen);
	}
	
	public void SetPVPOpenTime(string _time)
	{
		timeLabel.text = _time;
	}
	
	public void GotoPVPGrand()
	{
		GameCenter.GotoPvpGrand();
	}
	
	public void ShowRule()
	{
		ruleHolder.SetActive(true);
	}
	
	public void CloseRule()
	{
		ruleHolder.SetActive(false);
	}
}
