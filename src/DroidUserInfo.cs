/*
 * Serializable record of one bot user's account data, filled from a server Hashtable with defaults
 * for absent keys and later given its item list.
 */
using System.Collections;
using System.Collections.Generic;
using Zalretec;
using UnityEngine;
using System;

[Serializable]
public class DroidUserInfo
{
	public string userId;
	public string puid;
	public string gameid;
	public string userNickname;
	public int coin;
	public int diamond;
	public int maxGunValue;
	public int nowGunValue;
	public bool rage;
	public bool lockFish;
	public IdWithCount[] itemList;
	public bool finishFirstCharge;
	public int batteryIndex;
	public int level;
	public long exp;
	public Vector4 torpedoCount;
    public DroidUserInfo (Hashtable hash)
	{
		userId = Base.GetHashValue<string> (hash, "user_id", null);
		puid = Base.GetHashValue<string> (hash, "puid", null);
		gameid = Base.GetHashValue<string> (hash, "gameid", null);
		userNickname = Base.GetHashValue<string> (hash, "name", null);
		coin = Base.GetHashValue<int> (hash, "bullet", 0);
		diamond = Base.GetHashValue<int> (hash, "diamond", 0);
		// Absent keys default to 0 for coin and diamond and to 1 for maxGunValue and level.
		maxGunValue = Base.GetHashValue<int> (hash, "maxGunValue", 1);
		batteryIndex = Base.GetHashValue<int> (hash, "battery_index", 0);
		level = Base.GetHashValue<int> (hash, "level", 1);
		// exp arrives as a string and is converted to a long; a missing exp gives 0.
		exp = Convert.ToInt64(Base.GetHashValue<string> (hash, "exp", "0"));
		// Per-session fields start fresh: rage off, no items, gun value 1, no torpedoes.
		rage = false;
		itemList = new IdWithCount[0];
        nowGunValue = 1;
		torpedoCount = Vector4.zero;
	}

	public void SetItemList (ServerUserItemList serverList)
	{
		List<IdWithCount> itemCount = new List<IdWithCount> ();
		// Every item enters itemList; the three torpedo ids also go into torpedoCount x, y and z,
		// so TORPEDO_5 with count 3 sets y to 3.
		if (serverList.item_user.Length > 0) {
			foreach (ServerUserItem item in serverList.item_user) {
                itemCount.Add (new IdWithCount (item.propId, item.count));
				switch (item.propId) {
				case "TORPEDO_6":
					torpedoCount.x = item.count;
					break;
				case "TORPEDO_5":
					torpedoCount.y = item.count;
					break;
				case "TORPEDO_4":
					torpedoCount.z = item.count;
					break;
				}
			}
		}
		// itemList is replaced, not merged; torpedo counts for ids absent from the new list keep
		// their old values.
		itemList = itemCount.ToArray ();
	}
}
