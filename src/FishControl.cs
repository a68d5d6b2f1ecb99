/*
 * Runs one fish. OnInit resets its state and stores the callbacks from its owner, and when a path
 * is given it starts spline movement after a delay. Every frame, Update asks the owner whether
 * this fish is the locked target, then shows or hides targetFrame depending on whether the
 * collider center is on screen. OnHit, OnDropCoin and OnDead play animator sequences in
 * coroutines. OnDead turns collision off, then waitDie shrinks the fish and calls OnRemove, which
 * restores the scale and reports the id through the remove callback. Item signs and multi-status
 * effects are shown by toggling child objects.
 */
using UnityEngine;
using System;
using System.Collections;

public class FishControl : MonoBehaviour
{
	public Animator animator;
	public AudioClip fishBeHitSound;
	public AudioClip fishDeadSound;
	public bool canLock;
	private bool isLock;
	public int lockWeight;
	public string id;
	public string fishType; //記錄茲型，為了容易知道茲型，新增
	public FishInfo fishInfo;
	/// <summary>
	/// This spline mover is looked up or added in Start, and again in OnInit when a path is given.
	/// OnDead only stops it when hasSplineMove is set.
	/// </summary>
	private SWS.splineMove sm;
	private bool hasSplineMove;
	private float delayTime;

	//---for 多個box_collider偵測----
	public bool IsMultipleColliders = false;

	//---多個box_collider偵測結束----

	//-----for 可變色魚掛掉掉出道具之後顯示顏色------
	public bool IsAlterIdForCoinDropShow = false;
	public string coinDropShowId;
	//---可變色魚掛掉掉出道具之後顯示顏色結束-----

	//---drop coin 對應特效物件
	public GameObject[] dropCoinEffectList;

	public BoxCollider MainBoxCollider;
	//---------------------------------------------

	private BoxCollider[] BoxColliderList;

	//---變色龍---
	public bool IsMultipleStatus = false;
	public GameObject[] fishStatusEffectList;
	public int fishStatus = 0;

	/// <summary>
	/// This is set only by the OnInit overload that takes onBeforeRemove. Only fish set up that way
	/// get _BeforeRemove called in OnRemove.
	/// </summary>
	private bool hasBeforeRemove;

	public Transform targetFrame;
	public Transform chain;
	public Transform similar;
	public SpriteRenderer dropItem;
	/// <summary>
	/// The scale captured in Awake is restored in OnRemove and OnSpawned, after the death tween has
	/// scaled the fish to zero.
	/// </summary>
	private Vector3 oriScale;

	private event Action<string> _Remove;
	private event Action<string> _BeforeRemove;
	//---------------------

	private event Action<string> _OffScreen;
	private event Func<Vector3,bool> _CheckOffScreen;
	private event Func<string,bool> _CheckSelfLocked;

	//---外観改定対応 2012/8/9
	public bool isDeadFish;
	public int itemSign = 0;
	public bool isSpeedUp = false;

	//monster的特效不關有兩種原因其一重覆顯示會crash 另外就是本身有控制的方法
	private bool isLockedShow = false;
	//---end

	public bool isInOutWithBloom = false;
	public bool canCollider = true;

	public bool isPoolFish = false;
	
	void Awake ()
	{
		MainBoxCollider = gameObject.GetComponent<BoxCollider> ();
		oriScale = transform.localScale;
	}

	void Start ()
	{
		// Pool fish skip the spline setup here and skip the lock handling in Update.
		if (isPoolFish)
			return;
		
		sm = gameObject.GetComponent<SWS.splineMove> ();
		if (sm == null) {
			sm = gameObject.AddComponent<SWS.splineMove> ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (isPoolFish)
			return;
		
		// The lock state is pulled from the owner every frame. With no callback, the fish counts
		// as unlocked.
		isLock = _CheckSelfLocked == null ? false : _CheckSelfLocked (id);
		
		if (isLock) {
			// The on-screen callback returns true for a visible point, as isInScreen also relies
			// on. So this branch runs when the locked fish's collider center has left the screen.
			if (!_CheckOffScreen (MainBoxCollider.bounds.center)) {
				_OffScreen (id);
				//monster out off screen
				if (isLockedShow) {
					OnLockBlur ();
				}
			} else {
				// OnLock, including moving the frame to the collider position, only runs while the
				// frame is not already shown.
				if (!isLockedShow) {
					OnLock ();
				}
			}
		} else if (isLockedShow) {
			//monster 脫離或消失
			OnLockBlur ();
		}
	}

	public void OnInit (string fishid, SWS.PathManager path, float fishDelay, float fishSpeed, FishInfo info, int itemsign,
					   Action<string> onremove, Action<string> onOffScreen,
					   Func<Vector3,bool> onCheckOffScreen, Func<string,bool> onCheckSelfLocked)
	{
		id = fishid;
		fishInfo = info;
		// Only Middle and Large fish can be locked. lockWeight copies the fish's value.
		canLock = isCanLock ();
		lockWeight = fishInfo.value;
		fishType = fishInfo.id;
		itemSign = itemsign;
		setItemSign (itemsign);
		// The colliders are turned back on here because OnDead turns them off.
		MainBoxCollider.enabled = true;

		//---若有資料初始化多組 box_collider---
		if (IsMultipleColliders) {
			BoxColliderList = gameObject.GetComponents<BoxCollider> ();
			foreach (BoxCollider box_tmp in BoxColliderList) {
				box_tmp.enabled = true;
			}
		}
		canCollider = true;
		//-----

		_Remove = onremove;
		_CheckOffScreen = onCheckOffScreen;
		_OffScreen = onOffScreen;
		_CheckSelfLocked = onCheckSelfLocked;
		isDeadFish = false;

		hasSplineMove = false;

		// Without a path, no spline movement starts and hasSplineMove stays false, so OnDead will
		// not call sm.Stop.
		if (path != null) {
			sm = gameObject.GetComponent<SWS.splineMove> ();
			if (sm == null) {
				sm = gameObject.AddComponent<SWS.splineMove> ();
			}
			sm.pathContainer = path;
			delayTime = fishDelay;
			sm.speed = fishSpeed;
			sm.sendReachMessage = true;
			startMove ();

			hasSplineMove = true;
		}

		hasBeforeRemove = false;

		isSpeedUp = false;

		//---外観改定対応 2012/9/5
		//呼叫boss登場畫面 used monster
		if (isInOutWithBloom) {
			if (!GameCenter.IsSimplifyPackage) {
				//for boss
				GameCenter.UIGAME.SetBossEffect (true);
				GameCenter.TIMER.StartBloomEffectIn ();
			}
		}
		//---end
	}

	public void OnInit (string fishId, FishInfo info, int itemsign,
					   Action<string> onremove, Action<string> onOffScreen,
					   Func<Vector3,bool> onCheckOffScreen, Func<string,bool> onCheckSelfLocked, Action<string> onBeforeRemove)
	{
		// This runs the full setup with no path, so this overload never starts spline movement. It
		// then turns on the before-remove callback.
		OnInit (fishId, null, 0f, 0f, info, itemsign, onremove, onOffScreen, onCheckOffScreen, onCheckSelfLocked);

		hasBeforeRemove = true;
		_BeforeRemove = onBeforeRemove;
	}
	
	public void OnHit ()
	{
		//不進行hit，因為hit時會停住，在魚身回程會有卡卡的感覺
		//考慮裡面的bollet已經撞過呢，可能直接撞他死掉
		if (fishType == "F101")
			return;

		if (animator != null) {
			//hit會讓魚停止走路，所以需要紀錄魚是否在走路
			if (animator.GetCurrentAnimatorStateInfo (0).IsTag ("swim")) {
				animator.SetBool ("hit", true);
				animator.SetBool ("swim", false);
				StartCoroutine (waitHitFinish ());
			}
		}
	}

	//---改写成游戏一开始就掉落魚身上东西---
	public void OnDropCoin ()
	{
		StartCoroutine (waitDropCoin ());
	}
	//---改写成游戏一开始就掉落魚身上东西---

	public void OnLock ()
	{	
		if (targetFrame == null)
			return;
			
		if (!targetFrame.gameObject.activeSelf)
			targetFrame.gameObject.SetActive (true);
		
		//考慮鎖定的框會跟著移動修正位置
		targetFrame.position = MainBoxCollider.transform.position;
		
		isLockedShow = true;
	}
	
	public void OnLockBlur ()
	{
		if (targetFrame == null)
			return;

		if (targetFrame.gameObject.activeSelf)
			targetFrame.gameObject.SetActive (false);
		
		isLockedShow = false;
	}

	public void OnDead ()
	{
		//fish dead sound effect
		if (SoundManager.getInstance () != null) {
			if (fishType == "F031") {
				SoundManager.getInstance ().BossSoundEffectEnd ();
			}
			
			//大怪死亡音效隨機排序 原則上不播
			if (GameCenter.NowSceneInfo.type == SceneDetailType.BigFish &&
				fishInfo.size == FishSizeType.Large &&
				fishType != "F101") {
				// Integer Range excludes its upper bound, so rr is 1 to 99. The sound plays for 51
				// to 99, which is 49 of the 99 outcomes.
				int rr = UnityEngine.Random.Range (1, 100);
				if (rr > 50) {
					SoundManager.getInstance ().PlayFishDeadSoundEffect (fishDeadSound);
				}
			} else {
				SoundManager.getInstance ().PlayFishDeadSoundEffect (fishDeadSound);
			}
		}
		
		if (dropItem != null) {
			hideSpecialSign ();
		}
		
		isDeadFish = true;
		
		OnLockBlur ();
		
		// The off-screen callback is called with this id on death, even if the fish is still
		// visible.
		_OffScreen (id);

		if (hasSplineMove) {
			sm.Stop ();
		}
		
		// Collision stops at once, while removal waits for the death animation in waitDie.
		MainBoxCollider.enabled = false;
		if (IsMultipleColliders) {
			BoxColliderList = gameObject.GetComponents<BoxCollider> ();
			foreach (BoxCollider box_tmp in BoxColliderList) {
				box_tmp.enabled = false;
			}
		}
		canCollider = false;
		StartCoroutine (waitDie ());
	}


	public void OnRemove ()
	{		
		//on fish before remove
		if (hasBeforeRemove) {
			_BeforeRemove (id); 
		}
		
		//位置及scale變化為共用代碼，這方的物件被回收了，所以先停止，以免回收後不會復原
		iTween.Stop (gameObject);
		transform.localScale = oriScale;
		
		//for 雙子座吸取後無法使用有類似重覆判斷consume的問題
		//但尚不知造成這魚的問題或是對方 打中直接反向都不會變 consume的值
		//所以發consume就先預設此魚已挑中
		canCollider = false;
				
		// The remove callback runs after the scale has been restored and with canCollider already
		// false.
		_Remove (id);

		//---外観改定対応 2012/9/5
		//呼叫boss離開畫面 used monster
		if (isInOutWithBloom) {
			if (!GameCenter.IsSimplifyPackage) {
				//for boss
				GameCenter.UIGAME.SetBossEffect (false);				
				GameCenter.TIMER.StartBloomEffectOut ();
			}
		}
		//---end
		
	}

	public void OnSpeedUp (int speed)
	{
		isSpeedUp = true;
		// This uses sm, which Start assigns for non-pool fish and OnInit assigns when it is given
		// a path.
		sm.ChangeSpeed (speed);
	}
	
	private void startMove ()
	{
		StartCoroutine (waitStartMove ());
	}
	
	private IEnumerator waitStartMove ()
	{
		yield return new WaitForSeconds (delayTime);
		sm.StartMove ();
	}
	
	private bool isCanLock ()
	{
		return fishInfo.size == FishSizeType.Middle || fishInfo.size == FishSizeType.Large;
	}

	public bool isInScreen ()
	{
		if (MainBoxCollider == null || _CheckOffScreen == null)
			return false;

		//---若有多個box_collider偵測 須修改偵測的座標與使用中的碰撞偵測物件---
		if (IsMultipleColliders) {
			// Colliders are checked in GetComponents order, and the first one whose center is on
			// screen becomes MainBoxCollider. Later lock checks and OnLock then use that collider.
			BoxColliderList = gameObject.GetComponents<BoxCollider> ();
			foreach (BoxCollider box_tmp in BoxColliderList) {
				if (_CheckOffScreen (box_tmp.bounds.center)) {
					MainBoxCollider = box_tmp;
					return true;
				}
			}
			return false;
		} else {
			return _CheckOffScreen (MainBoxCollider.bounds.center);
		}
		//---end---
	}

	public bool IsLock ()
	{
		return isLock;
	}

	public void ReachedEnd ()
	{
		OnLockBlur ();
		OnRemove ();
	}
	
	private IEnumerator waitDie ()
	{
		if (animator != null) {
			animator.SetBool ("dead", true);
			while (!animator.GetCurrentAnimatorStateInfo (0).IsTag ("dead")) {
				yield return null;
			}
			// The fish waits until the dead state is 80 percent played, then scales by zero over
			// 0.5 seconds. It only calls OnRemove after that tween.
			while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8) {
				yield return null;
			}
			
			iTween.ScaleBy (this.gameObject, iTween.Hash ("amount", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
			yield return new WaitForSeconds (0.5f);
		} else {
			//先暫時延長時間，等到他們有改好時，就不用魚判斷可以搶dead及remove
			yield return new WaitForSeconds (1.2f);
		}

		OnRemove ();
	}

	//codefine2012-0401-public回收用的method
	public void OnSpawned ()
	{
		//在外圍也會做，這裡做是為了加強，以免在死亡後，被搜尋到有多的音效
		transform.position = new Vector3 (-1000f, -1000f, 0f);
		
		//iTween做了scale的效果，這邊需要做回復
		transform.localScale = oriScale;
	}

	public void OnDespawned ()
	{
	}

	private IEnumerator waitHitFinish ()
	{
		//等swim結束
		while (animator.GetCurrentAnimatorStateInfo(0).IsTag("swim")) {
			yield return null;
		}
		
		// The swim flags are only restored if the animator actually entered beHit. It waits for
		// that clip to finish or for the dead flag, whichever comes first.
		if (animator.GetCurrentAnimatorStateInfo (0).IsTag ("beHit")) {
			while (!animator.GetBool ("dead") && animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1.0f) {
				yield return null;
			}

			animator.SetBool ("hit", false);
			animator.SetBool ("swim", true);
		}
	}

	private IEnumerator waitDropCoin ()
	{		
		if (animator != null) {
			animator.SetBool ("swim", false);
			// The fish switches to the rotate flag and shows the drop-coin effects, then waits for
			// one full play of the dropCoin state.
			animator.SetBool ("rotate", true);
			//开放dropCoin道具化为list 去final prize判断
			foreach (GameObject go in dropCoinEffectList) {
				if (go != null) {
					go.SetActive (true);
				}
			}
			while (!animator.GetCurrentAnimatorStateInfo (0).IsTag ("dropCoin")) {
				yield return null;
			}
			while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
				yield return null;
			}
		}
		
		if (animator != null) {
			animator.SetBool ("hit", false);		
			animator.SetBool ("rotate", false);
			animator.SetBool ("swim", true);
		}
		
		//開放dropCoin道具化為list 去final prize判斷
		foreach (GameObject go in dropCoinEffectList) {
			if (go != null) {
				go.SetActive (false);
			}
		}
	}
	
	public void setItemSign (int sign)
	{
		if (dropItem != null) {			
			// Sign 0 hides every marker. Sign 5 shows only chain and sign 6 shows only similar.
			// Any other value shows the sprite GD returns for it, or nothing if that is null.
			// chain and similar must be assigned whenever dropItem is.
			if (sign == 0) {
				dropItem.gameObject.SetActive (false);
				chain.gameObject.SetActive (false);
				similar.gameObject.SetActive (false);
			} else {
				hideSpecialSign ();
				if (sign == 5) {
					chain.gameObject.SetActive (sign == 5);
					dropItem.gameObject.SetActive (false);
				} else if (sign == 6) {
					similar.gameObject.SetActive (sign == 6);
					dropItem.gameObject.SetActive (false);
				} else if (GameCenter.GD.GetFishItemSign (sign) != null) {                   
					dropItem.gameObject.SetActive (true);
					dropItem.sprite = GameCenter.GD.GetFishItemSign (sign);
				} else {
					dropItem.gameObject.SetActive (false);
				}
			}
		}
	}

	private void hideSpecialSign ()
	{
		dropItem.gameObject.SetActive (false);
		chain.gameObject.SetActive (false);
		similar.gameObject.SetActive (false);
	}
	
	//change monster fish status(ex: jelly F087, F088, F089)
	public void changeStatus (int outStatus)
	{
		if (!IsMultipleStatus)
			return;	
			
		int nowStatus = outStatus;
		
		// Out-of-range values wrap. -1 picks the last effect, and anything at or above the length
		// picks the first, so with three effects a status of 3 becomes 0.
		if (nowStatus == -1)
			nowStatus = fishStatusEffectList.Length - 1;
			
		if (nowStatus >= fishStatusEffectList.Length)
			nowStatus = 0;
		
		//先都不要了只變形態
		foreach (GameObject go in fishStatusEffectList) {
			if (go != null) {
				go.SetActive (false);
			}
		}
		
		if (fishStatusEffectList[nowStatus] != null) {
			fishStatusEffectList [nowStatus].SetActive (true);
		}
	}
		
}
