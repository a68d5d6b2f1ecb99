/*
 * Shows three scrolling announcement channels, a system marquee, a player shout line and a danmaku
 * banner, each fed by its own string queue. Start arms one-second polls that roll the next queued
 * item whenever a channel is idle, and most entry points also try a roll at once. A danmaku takes
 * priority: it hides the marquee, pushes the current system text back to the front of its queue,
 * and blocks new system rolls until it hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WorldMessage : MonoBehaviour {
	public GameObject SystemHolder;
	public GameObject PlayerHolder;
	public GameObject danmakuHolder;
	public UILabel SystemTitleLabel;
	public UILabel PlayerTitleLabel;
	public UILabel danmakuLabel;
	public Transform danmakuPrefab;
	public Transform danmakuPanel;
	public UISprite danmakuSprite;
	
	public bool SystemIsRoll = false;
	public bool PlayerIsRoll = false;
	
	public bool testStringInput = false;
	public string testString = string.Empty;
	public string PlayerText = string.Empty;
	
	private int systemRollDuration = 18;
	private int danmakuRollDuration = 10;
	private float danmakuRollCheckDurtion = 1.0f;
	private int danmakuDuration = 60;
	private int playerSpeed = 120;
	
	private List<string> SystemTextArray;
	private List<string> PlayerTextArray;
	/// <summary>
	/// The cap is checked before adding, so the queue settles at 51 entries: with 51 queued, the
	/// next add first drops the oldest.
	/// </summary>
	private int playerMessageMaxCount = 50;
	
	public List<string> danmakuTextArray;
	private int danmakuMessageMaxConut = 20;
	
	private int RollWidth;
	private int PlayerRollWidth;

	/// <summary>
	/// Serves as the player poll period, read once when Start arms the repeats, and also as the
	/// current roll time that RollPlayerMessage recomputes, so later values do not change the
	/// polling rate.
	/// </summary>
	private float nowPlayerMessageDuration = 1.0f;
	
	private bool isCanRollDanmakuStatus = true;
	private bool isRollingdanmaku = false;
	
	public float playerRollDelay = 3.5f;
	
	public bool testDanmakuTextArray = false;
	public string testDesc = string.Empty;
	
	public UIYHdanmakuControl YHdanmakuObj;
	
	void Start () {
		SystemTextArray = new List<string> ();
		PlayerTextArray = new List<string> ();
		danmakuTextArray = new List<string> ();
		SystemHolder.SetActive (false);
		PlayerHolder.SetActive (false);
		danmakuHolder.SetActive (false);
		
		InvokeRepeating ("checkdanmakuTextArray", 0.0f, danmakuRollCheckDurtion);
		InvokeRepeating ("onPlayerRoll", 0.0f, nowPlayerMessageDuration);
		// These polls pick up entries that were queued without an immediate roll, such as type 1
		// in addGetInfo.
		InvokeRepeating ("onSystemRoll", 0.0f, nowPlayerMessageDuration);
	}
	
	public void SystemMessage(string text){
		SystemTextArray.Add(text);
		onSystemRoll();
	}
	
	void onSystemRoll(){
		if(!isRollingdanmaku && !SystemIsRoll && SystemTextArray.Count > 0){
			StartCoroutine(startSystemRoll());
		}
	}
	
	IEnumerator startSystemRoll(){
		SystemIsRoll = true;
		RollSystemMessage();
		// SystemIsRoll stays true for the full wait even if a danmaku hides the marquee, so the
		// re-queued text waits until this wait ends.
		yield return new WaitForSeconds(systemRollDuration);
		SystemIsRoll = false;
		SystemHolder.SetActive(false);
		onSystemRoll ();
	}
	
	void RollSystemMessage(){
		SystemHolder.SetActive(true);
		SystemTitleLabel.text = SystemTextArray[0];
		// Width is cleared before MakePixelPerfect so the width read afterwards fits the new text.
		// Example: width 300 gives RollWidth 960, moving from 650 to −960 over 18 seconds.
		SystemTitleLabel.width = 0;
		SystemTextArray.RemoveAt(0);
		SystemTitleLabel.MakePixelPerfect();
		RollWidth = SystemTitleLabel.width + 660;
		SystemTitleLabel.transform.localPosition = new Vector3(650,0,0);
		TweenPosition.Begin(SystemTitleLabel.gameObject,systemRollDuration,new Vector3(-RollWidth,0,0));
	}
	
	void RolldanmakuMessage(string text){
		isRollingdanmaku = true;
		danmakuHolder.SetActive(true);
		UIWidget danmakuWidget = danmakuSprite.GetComponent<UIWidget>();
		danmakuLabel.text = text;
		danmakuLabel.width = 0;
		danmakuLabel.MakePixelPerfect();
		danmakuWidget.width = danmakuLabel.width + 200;
		RollWidth = danmakuSprite.width + 660;
		danmakuSprite.transform.localPosition = new Vector3(650,0,0);
		TweenPosition.Begin(danmakuSprite.gameObject,danmakuRollDuration,new Vector3(-RollWidth,0,0));
		// The interrupted message goes back to the front so it replays from the start later.
		if(SystemIsRoll){
			SystemTextArray.Insert(0,SystemTitleLabel.text);
		}
		SystemHolder.SetActive(false);
		Invoke("HidedanmakuMessage",danmakuRollDuration);
	}
	
	void HidedanmakuMessage(){
		danmakuHolder.SetActive(false);
		isRollingdanmaku = false;
		onSystemRoll();
	}
	
	void Update () {
		if(testStringInput){
			testStringInput = false;
			SystemMessage(testString);
			PlayerMessage(testString);
			
			YHdanmakuObj.init(3,"test");
			YHdanmakuObj.init(4,"test");
			YHdanmakuObj.init(5,"test");
		}
		
		if(testDanmakuTextArray){
			testDanmakuTextArray = false;
			danmakuTextArray.Add(testDesc);
			checkdanmakuTextArray();
		}
	}

	//增加弹幕或者走马灯显示
	public void addGetInfo(string userName,int type,IdWithCount item,string desc){
		// Types 0 and 2 feed the danmaku queue (2 only in Game state), type 1 the system queue,
		// and 3 to 5 go to YHdanmakuObj only in SmallGame; other types are ignored.
		switch(type){
		//游戏中获得的道具信息
		case 0:
			if(danmakuTextArray.Count > danmakuMessageMaxConut){
				danmakuTextArray.RemoveAt(0);
			}
			danmakuTextArray.Add(desc);
			checkdanmakuTextArray();
			break;
		//获得jackpot信息
		case 1:
			string desc1 = "恭喜玩家[00fcff]"+userName+"[-]获得[ff0000]"+GameCenter.GD.GetItemInfo(item.id).name+"[-]";
			SystemTextArray.Add(desc1);
			break;
		//PK场获得jackpot
		case 2 :
			ItemInfo info = GameCenter.GD.GetItemInfo(item.id);
			string desc2 = "[ffff00]恭喜玩家" + userName + "获得PK场JACKPOT大奖:[-][ffffff]" + item.count + "[-][ffff00]个" + info.name + "[-]";
			if(GameCenter.IsState(SystemStatus.Game)){
				danmakuTextArray.Add(desc2);
				checkdanmakuTextArray();
			}
			break;
		//应援相关
		case 3:
			if(GameCenter.IsState(SystemStatus.SmallGame)){
				YHdanmakuObj.init(type, desc);
			}
			break;
		case 4:
			if(GameCenter.IsState(SystemStatus.SmallGame)){
				YHdanmakuObj.init(type, desc);
			}
			break;
		case 5:
			if(GameCenter.IsState(SystemStatus.SmallGame)){
				YHdanmakuObj.init(type, desc);
			}
			break;
		default:
			break;
		}
	}

	void checkdanmakuTextArray(){
		// The flag comes back after danmakuDuration (60 seconds), so at most one danmaku starts
		// per minute however many are queued.
		if(isCanRollDanmakuStatus && danmakuTextArray.Count > 0){
			dealdanmakuTextArray(danmakuTextArray[0]);
			isCanRollDanmakuStatus = false;
			Invoke("changeDanmakuStatus",danmakuDuration);
			danmakuTextArray.RemoveAt(0);
		}
	}
	
	void dealdanmakuTextArray(string content){
		RolldanmakuMessage(content);
	}
	
	void changeDanmakuStatus(){
		isCanRollDanmakuStatus = true;
	}
	
	IEnumerator startPlayerRoll(){
		PlayerIsRoll = true;
		RollPlayerMessage();
		yield return new WaitForSeconds(nowPlayerMessageDuration);
		PlayerIsRoll = false;
		PlayerHolder.SetActive(false);
		onPlayerRoll ();
	}
	
	void RollPlayerMessage(){
		PlayerHolder.SetActive(true);
		PlayerTitleLabel.text = PlayerTextArray[0];
		PlayerTitleLabel.width = 0;
		PlayerTextArray.RemoveAt(0);
		PlayerTitleLabel.MakePixelPerfect();
		PlayerRollWidth = PlayerTitleLabel.width + 400;
		// Integer division: width 200 gives PlayerRollWidth 600 and (600 + 400) / 120 = 8 seconds
		// for both the tween and the coroutine wait.
		nowPlayerMessageDuration = (PlayerRollWidth + 400) / playerSpeed;
		PlayerTitleLabel.transform.localPosition = new Vector3(400,0,0);
		TweenPosition.Begin(PlayerTitleLabel.gameObject,nowPlayerMessageDuration,new Vector3(-PlayerRollWidth,0,0));
	}
	
	public void PlayerMessage(string text){
		if(PlayerTextArray.Count > playerMessageMaxCount){
			PlayerTextArray.RemoveAt(0);
		}
		PlayerTextArray.Add(text);
		onPlayerRoll();
	}
	
	void onPlayerRoll(){
		if(!PlayerIsRoll && PlayerTextArray.Count > 0){
			StartCoroutine(startPlayerRoll());
		}
	}
	
	//显示玩家喊话
	public void ShowPlayerMessage(){
		// Moves the head message into the label with no tween and hides it at once; an empty queue
		// makes the indexer throw.
		PlayerIsRoll = true;
		PlayerHolder.SetActive(true);
		PlayerTitleLabel.text = PlayerTextArray[0];
		PlayerTextArray.RemoveAt(0);
		PlayerIsRoll = false;
		PlayerHolder.SetActive(false);
		
		onPlayerRoll();
	}
}
