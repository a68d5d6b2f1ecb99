using UnityEngine;
using System.Collections;

/// <summary>
/// A bot's seat (DroidControl.posA/posB). It keeps the seated user's coin, diamond and PK hp, and
/// every shot hands a hit on the fish it was fired at (the locked fish, else the bot's target) to
/// DroidControl.onUserBulletHit once the bullet has had bulletFlyTime to fly.
/// </summary>
public class DroidBatteryControl : MonoBehaviour
{
	public float bulletFlyTime = 0.3f;
	public UserData user;
	public int shipIndex;
	public int coin;
	public int diamond;
	public float hp;
	public bool isPKScene;

	DroidControl DC;

	/// <summary>
	/// The bot's gun value is fixed and its lock is passed with each shot, so the two callbacks are
	/// not kept.
	/// </summary>
	public void OnInit (DroidControl dc, bool isPK, BatteryOnChangeGunValueDelegate changeGunValue, BatteryOnCheckLockFish checkLockFish)
	{
		DC = dc;
		isPKScene = isPK;
	}

	public void OnUserJoin (UserData userData, int index)
	{
		user = userData;
		shipIndex = index;
		coin = userData.coin;
		diamond = userData.diamond;
		hp = 1f;
	}

	public void OnUserLeft ()
	{
		StopAllCoroutines ();
		user = null;
	}

	public void OnFire (Vector3 pos, int gunValue, string bulletId, FishControl lockFish = null)
	{
		FishControl fish = lockFish != null ? lockFish : DC.targetFish;
		if (fish != null) {
			StartCoroutine (bulletHit (fish.id, bulletId));
		}
	}

	IEnumerator bulletHit (string fishId, string bulletId)
	{
		yield return new WaitForSeconds (bulletFlyTime);
		DC.onUserBulletHit (fishId, bulletId);
	}

	public void OnCoinChange (int value)
	{
		coin = value;
	}

	public void OnDiamondChange (int value)
	{
		diamond = value;
	}

	/// <summary>
	/// hp is the share of the PK hp bar left, 0 to 1.
	/// </summary>
	public void OnHpChange (float value)
	{
		hp = value;
	}
}
