/*
 * Turns touch input into shooting: the press, click and drag handlers store the touch position in
 * nowPos, and Update either fires every frame in auto mode or fires repeatedly once a press has
 * been held long enough. Firing, torpedoes, lock switching and turret rotation are done by the
 * callbacks passed to OnInit, so OnInit has to run before input arrives. Every bullet goes through
 * FireBullet, which checks the PK state and the weaponCooldowned gate that FireOnce clears and
 * then restores after 1/fireRate seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireControl : MonoBehaviour
{
	private bool isPress;
	private float pressDuration;
	private LayerMask fishMask;
	private System.Collections.IEnumerator autoFireCoroutine;
	/// <summary>
	/// This is how long a press must be held before Update starts firing. A tap released in under
	/// 0.3 seconds fires nothing from Update.
	/// </summary>
	private float pressTimeTolerate = 0.3f;
	/// <summary>
	/// This is the shared gate for every bullet shot. FireOnce clears it and sets it again after
	/// the fire-rate delay.
	/// </summary>
	private bool weaponCooldowned = true;
	
	public Vector3 nowPos = new Vector3(560, 300, 0);
	
	#region Delegate
	private event System.Action<string> _lockFish;
	private event System.Action<Vector3> _fire;
	private event System.Action<Vector3> _fireTorpedo;
	private event System.Action<Vector3> _rotate;
	#endregion
	
	// Use this for initialization
	void Start ()
	{
		GameCenter.RegistFireControl (this);
	
		// A LayerMask is a bit field. Shifting 1 by the layer index builds a mask that selects
		// only the Fish layer for the raycast in detectOnLockFish.
		fishMask = 1 << LayerMask.NameToLayer ("Fish");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Update only returns early when neither the Game system state nor the InGame state is
		// active. Either one of them is enough for input to be processed.
		if (!GameCenter.IsState (SystemStatus.Game) && !GameCenter.IsState (SystemGameStatus.InGame))
			return;
		
		// Auto fire ignores the press state and tries to shoot every frame. The cooldown inside
		// FireBullet keeps the actual rate at fireRate.
		if (GameCenter.NowFireStatus.isAutoFire) {
			_rotate (nowPos);
			FireBullet (nowPos);
		} else {
			if (isPress) {
				_rotate (nowPos);
				
				// The hold time builds up across frames and is only reset in OnRelease. Once 0.3
				// seconds have passed, every later frame of the same hold tries to fire.
				pressDuration += Time.deltaTime;
				if (pressDuration >= pressTimeTolerate) {
					FireBullet (nowPos);
				}
			}
		}
	}

	public void OnInit (System.Action<string> lockfish, System.Action<Vector3> userfire, System.Action<Vector3> userfiretorpedo, System.Action<Vector3> userrotate)
	{
		_lockFish = lockfish;
		_fire = userfire;
		_fireTorpedo = userfiretorpedo;
		_rotate = userrotate;
	}

	public void OnPress (bool pressed)
	{
		//PK時角色死亡
		if (GameCenter.NowSceneInfo.isPKScene && GameCenter.NowFireStatus.isPKUserDead) {
			OnRelease ();
			return;
		}
		
		nowPos = UICamera.currentTouch.pos;
		
		if (pressed) {
			isPress = true;
		} else {			
			OnRelease ();
		}
	}
	
	public void OnRelease ()
	{
		isPress = false;
		pressDuration = 0f;		
	}
	
	public void OnClick ()
	{
		//PK時角色死亡
		if (GameCenter.NowSceneInfo.isPKScene && GameCenter.NowFireStatus.isPKUserDead) {
			return;
		}

		nowPos = UICamera.currentTouch.pos;
		
		if (GameCenter.NowFireStatus.nextShoot == FireAmmoType.Torpedo) {
			FireTorpedo (nowPos);
		} else {
			OnTiggerFireBullet ();
		}
	}

	public void OnSetNowPos (Vector3 pos)
	{
		nowPos = pos;
	}
	
	public void OnTiggerFireBullet (Vector3 pos)
	{
		nowPos = pos;
		FireBullet (nowPos);
	}

	private void OnTiggerFireBullet ()
	{	
		// In lock mode, tapping a lockable fish that is not the current target switches the lock
		// through _lockFish and fires nothing. A tap that hits no such fish fires normally.
		if (GameCenter.NowFireStatus.isLockFish) {
			FishControl targetFish;
			if (detectOnLockFish (nowPos, out targetFish)) {
				if (targetFish.id == GameCenter.NowFireStatus.lockFishId) {
					FireBullet (nowPos);
				} else {
					_lockFish (targetFish.id);
				}
			} else {
				FireBullet (nowPos);
			}
		} else {
			FireBullet (nowPos);
		}
	}

	public void OnDrag ()
	{
		nowPos = UICamera.currentTouch.pos;
	}

	//偵測可否鎖定的魚
	private bool detectOnLockFish (Vector3 pos, out FishControl lockFish)
	{
		lockFish = null;
		bool isHit = false;
		
		//陳列正前方的所有魚
		Camera cam = Camera.main;
		
		var hitInfo = Physics.RaycastAll (cam.ScreenPointToRay (pos), GameCenter.GS.RaycastDistance, fishMask);
		if (hitInfo.Length > 0) {
			for (int i = 0; i < hitInfo.Length; i++) {
				FishControl fish = hitInfo [i].collider.GetComponent<FishControl> ();
				// This takes the first hit, in the order RaycastAll returns them, that has a
				// FishControl, allows locking and is not already the locked fish.
				if (fish != null && fish.canLock && fish.id != GameCenter.NowFireStatus.lockFishId) {
					lockFish = fish;
					isHit = true;
					break;
				}
			}
		}
			
		return isHit;
	}

	private void FireTorpedo (Vector3 pos)
	{
		if (_fireTorpedo != null) {
			if (GameCenter.SceneStartWithFormaiton == false)
				_fireTorpedo (pos);
		} else {
			Debug.LogWarning ("[Fire Control] FireControlOnFireTorpedoDelegate not Init!");
		}
	}

	
	private void FireBullet (Vector3 pos)
	{
		if (GameCenter.NowSceneInfo.isPKScene) {
			if (GameCenter.IsPKEnd || GameCenter.NowFireStatus.isPKUserDead)
				return;
		}
		
		// StartCoroutine runs FireOnce up to its first yield before it returns. So
		// weaponCooldowned is already false when this call ends, and a second FireBullet in the
		// same frame is blocked.
		if (weaponCooldowned && GameCenter.IsUserCanFireNextBullet ()) {
			StartCoroutine (FireOnce (pos));
		}		
	}

	private IEnumerator FireOnce (Vector3 pos)
	{
		if (_fire != null) {
			_fire (pos);
		} else {
			Debug.LogWarning ("[Fire Control] FireControlOnFireDelegate not Init!");
		}

		weaponCooldowned = false;
		// The wait is the reciprocal of the fire rate. For example, a fireRate of 4 gives 0.25
		// seconds between shots.
		yield return new WaitForSeconds (1f / GameCenter.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	private IEnumerator SimpleCooldown ()
	{
		weaponCooldowned = false;
		yield return new WaitForSeconds (1f / GameCenter.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	public void StartRageFire ()
	{
		StartCoroutine (FireRageCooldown (GameCenter.NowFireStatus.rageDuration));
	}

	private IEnumerator FireRageCooldown (float duration)
	{
		yield return new WaitForSeconds (duration);
		// If the server has renewed Rage by the time the wait ends, the skill stays on.
		if (!GameCenter.GetSkillInfo (SkillType.Rage).serverRenew) {
			GameCenter.UserOnRage (GameCenter.NowUser.userId, false);
		}
	}
	
	public void StartLockFire ()
	{
		StartCoroutine (FireLockCooldown (GameCenter.NowFireStatus.lockDuration));
	}
	
	private IEnumerator FireLockCooldown (float duration)
	{
		yield return new WaitForSeconds (duration);
		// Lock is switched off after its duration with no serverRenew check, unlike Rage and
		// Diamond.
		GameCenter.UserOnUseSkill (SkillType.Lock, false);
	}
	
	public void StartAutoFire ()
	{
		StartCoroutine (FireAutoCooldown (GameCenter.NowFireStatus.autoDuration));
	}
	
	private IEnumerator FireAutoCooldown (float duration)
	{
		yield return new WaitForSeconds (duration);
		GameCenter.UserOnUseSkill (SkillType.Auto, false);
	}
	public void StopAutoFire ()
	{
		//結束不取消技能 交由server 判斷時間結束取消
		if (GameCenter.NowFireStatus.isAutoFire && !GameCenter.GetSkillInfo (SkillType.Auto).serverRenew) {
			// Auto is switched off only when it is on and not renewed by the server. The skill
			// button is then reset to Simplify or Preview, depending on the package.
			GameCenter.UserOnUseSkill (SkillType.Auto, false);
			
			//防止close 才聲音 改為 普通窗時 安鈕播一遍 戰場聲一遍
			GameCenter.SKILL.SetAuto (GameCenter.IsSimplifyPackage ? SkillStatus.Simplify : SkillStatus.Preview, true);
		}
	}
	
	public void StopAutoTools ()
	{
	}
	
	public void StartDiamondFire ()
	{
		StartCoroutine (FireDiamondCooldown (GameCenter.NowFireStatus.diamondDuration));
	}
	
	private IEnumerator FireDiamondCooldown (float duration)
	{
		yield return new WaitForSeconds (duration);
		if (!GameCenter.GetSkillInfo (SkillType.Diamond).serverRenew) {
			GameCenter.UserOnUseSkill (SkillType.Diamond, false);
		}
	}
	
	public void StopDiamondFire ()
	{
		//結束不取消技能 交由server 判斷時間結束取消
		if (GameCenter.NowFireStatus.isDiamondFire && !GameCenter.GetSkillInfo (SkillType.Diamond).serverRenew) {
			// This ends the Diamond skill that the guard checks.
			GameCenter.UserOnUseSkill (SkillType.Diamond, false);
			// The skill button is set to Disabled here, whereas StopAutoFire resets it to Simplify
			// or Preview.
			GameCenter.SKILL.SetAuto (SkillStatus.Disabled, true);
		}
	}
}
