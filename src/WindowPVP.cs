/*
 * Shows timetables and rules for two PVP modes and opens their panels. Awake loads both game infos
 * from fixed sign-up ids, and SetPVPTime and the panels read them. The Get methods send requests,
 * while the ResultFor methods open and fill a panel only when it is not already active.
 */
using UnityEngine;

public class WindowPVP : MonoBehaviour 
{
	public UIPKGame pkGame;
	public UIPVPGrand pvpgrand;
	
	
	public UILabel[] pkGameTimeLabels;
	public UILabel pvpGrandTimeLabel;
	public UILabel ruleFastLabel;
	public UILabel ruleGrandLabel;
	
	private PvpGameInfo fInfo;
	private PvpGameInfo gInfo;
	
	void Awake()
	{
		// tmp version fixed id
		fInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(6).gameInfoId);
		gInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(5).gameInfoId);
	}
	// Use this for initialization
	void Start () 
	{
		SetPVPTime();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetPVPTime()
	{
		// 开放时间表
		for(int i = 0; i < pkGameTimeLabels.Length; i++)
			pkGameTimeLabels[i].text = fInfo.time[i];
		
		// Rule text marks line breaks with "@n", and these are turned into real newlines.
		string temp = fInfo.rule.Replace("@n","\n");
		ruleFastLabel.text = temp;

		pvpGrandTimeLabel.text = gInfo.time[0];
		string temp2 = gInfo.rule.Replace("@n", "\n");
		ruleGrandLabel.text = temp2;
	}
	
	public void OpenPKGame()
	{
		pkGame.gameObject.SetActive(true);
		// The panel grows from one tenth of its size over 0.3 seconds with an overshooting ease.
		iTween.ScaleFrom(pkGame.gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	
	// 两次请求历史记录的情況
	public void OpenPKGameWithoutEffect()
	{
		pkGame.gameObject.SetActive(true);
		pkGame.SetPVPOpenTime(fInfo.time);
		// 11是预设页面
		pkGame.SetPKGameInfo(11);
	}
	
	public void ClosePKGame()
	{
		pkGame.gameObject.SetActive(false);
	}
	
	// 請求大奖赛信息
	public void GetPvpGrandInfo()
	{
		GameCenter.GetPvpGrandInfo();
	}
	
	// STEP2 收到大奖赛报名情况
	public void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
	{
		// An already open panel is left unchanged, so a repeated reply neither replays the
		// animation nor overwrites its data.
		if(!pvpgrand.gameObject.activeSelf)
		{
			OpenPVPGrand();
			pvpgrand.UpdatePVPGrandInfo(info);
			pvpgrand.SetPVPOpenTime(gInfo.time[0]);
		}
	}
	
	// 請求晉級賽ticket 資訊
	public void GetPKTicketInfo()
	{
		GameCenter.CheckPKTicketInfo();
	}
	
	// STEP2 收到晉級賽ticket 資訊
	public void ResultForPKTicketInfo(PKTicketInfo[] infos, int index)
	{
		if(!pkGame.gameObject.activeSelf)
		{
			OpenPKGame();
			// Tickets and times are set before the page index picks what is shown.
			pkGame.SetPKTicketInfos(infos);
			pkGame.SetPVPOpenTime(fInfo.time);
			pkGame.SetPKGameInfo(index);
		}
	}
	
	public void OpenPVPGrand()
	{
		pvpgrand.gameObject.SetActive(true);
		iTween.ScaleFrom(pvpgrand.gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	
	public void OpenPVPGrandWithoutEffect()
	{
		pvpgrand.gameObject.SetActive(true);
		pvpgrand.SetPVPOpenTime(gInfo.time[0]);
	}
	
	public void ClosePVPGrand()
	{
		pvpgrand.gameObject.SetActive(false);
	}
}
