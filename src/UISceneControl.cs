/*
 * Controls the lobby scene-selection area. Start applies branch settings to the optional scene
 * entries, the offline-selling lock and the PVP times. Update keeps two notice tips matched to
 * GameCenter flags, and the handlers open the classic scene, PVP selector, PK, grand prize, fish
 * pool and mini-games.
 */
using UnityEngine;

public class UISceneControl : MonoBehaviour {
	
	public GameObject classicHolder;
	public Spine.Unity.SkeletonAnimation offlineSalingAnimation;
	public GameObject pvpSelectHolder;
	
	public UIDefaultScene[] scenes;
	
	public GameObject offlineSalingTip;
	
	public GameObject entranceMiniGame;
	public GameObject entrancePVP;
	
	public GameObject fryTip;
	
	public UILabel[] pkGameTimeLabels;
	public UILabel pvpGrandTimeLabel;
	
	PvpGameInfo fInfo;
	PvpGameInfo gInfo;
	
	float offsetX;
	
	// Use this for initialization
	void Start () {
		if(classicHolder != null && !GameCenter.IsSimplifyPackage)
		{
			// A background click closes the classic view, except in the simplified package.
			UIEventListener.Get(classicHolder).onClick = CloseClassicScene;
		}
		if(scenes.Length > 3)
		{
			scenes[3].gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI);
			if(scenes.Length > 4)
			{
				scenes[4].gameObject.SetActive(GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII);
			}
		}
		
		if(offlineSalingAnimation != null)
		{
			// The animation name also serves as the lock flag that OpenOfflineSaling checks.
			offlineSalingAnimation.AnimationName = GameCenter.NowBranchSetting.lobbySetting.IsShowingOfflineSaling ? "Unlock" : "lock";
		}
		
		if(pvpSelectHolder != null)
		{
			SetPVPTime();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// SetActive is called only when the tip's state differs from the flag.
		if(offlineSalingTip != null && offlineSalingTip.activeSelf != GameCenter.OfflineShowingTip)
		{
			offlineSalingTip.SetActive(GameCenter.OfflineShowingTip);
		}
		
		if(fryTip != null && fryTip.activeSelf != GameCenter.NowUserNotifySign.notifyHasNewTypeFry)
		{
			fryTip.SetActive(GameCenter.NowUserNotifySign.notifyHasNewTypeFry);
		}
	}
	
	public void SetPVPTime()
	{
		fInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(6).gameInfoId);
		gInfo = GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(5).gameInfoId);
		
		// Labels take fInfo times by position, so fInfo.time needs at least as many entries as
		// there are labels. The grand label shows gInfo's first time.
		for(int i = 0; i < pkGameTimeLabels.Length; i++)
		{
			pkGameTimeLabels[i].text = fInfo.time[i];
		}
		pvpGrandTimeLabel.text = gInfo.time[0];
	}
	
	public void ShowClassicScene()
	{
		if(classicHolder != null)
		{
			classicHolder.SetActive(true);
		}
	}
	
	public void CloseClassicScene(GameObject go)
	{
		if(classicHolder != null)
		{
			classicHolder.SetActive(false);
		}
	}
	
	public void GoToFishPool()
	{
		GameCenter.GotoFishPool();
	}
	
	public void OpenOfflineSaling()
	{
		if(offlineSalingAnimation.AnimationName == "Unlock")
		{
			GameCenter.UILOBBY.OpenOfflineSaling();
		}
	}
	
	
	public void ShowPVP()
	{
		pvpSelectHolder.SetActive(true);
		
		SetPVPTime();
	}
	
	public void HidePVP()
	{
		pvpSelectHolder.SetActive(false);
	}
	
	public void OpenPK()
	{
		pvpSelectHolder.SetActive(false);
		GameCenter.CheckPKTicketInfo();
	}
	
	public void OpenPVPGrand()
	{
		pvpSelectHolder.SetActive(false);
		// The cast throws if the current window is not a LobbyWindowControl.
		LobbyWindowControl cont = (LobbyWindowControl)GameCenter.WINDOW;
		cont.openPVPGrand();
	}
	
	public void ShowMiniGames()
	{
		LobbyWindowControl cont = (LobbyWindowControl)GameCenter.WINDOW;
		cont.openWindowMiniGame();
	}
}
