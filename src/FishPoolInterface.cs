using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Logic of the old aquarium, reached as GameCenter.InterfaceForFishPool. It asks the server for the
/// pool when it starts, keeps the pool in fishPoolManager and sends the pool actions. Each reply
/// ("fry_init", "fry_oper", "fishpond_upgrade") carries status/desc and the pool fields that changed.
/// </summary>
public class FishPoolInterface : PostOfficeClient
{
	public FishPoolManager fishPoolManager = new FishPoolManager ();
	public bool isInit;
	private PostOffice POST;

	void OnEnable ()
	{
		GameCenter.InterfaceForFishPool = this;
	}

	void OnDisable ()
	{
		GameCenter.InterfaceForFishPool = null;
	}

	void Start ()
	{
		POST = GameCenter.POST;
		POST.RegistPostOfficeClient ("fry_init", this);
		POST.RegistPostOfficeClient ("fry_oper", this);
		POST.RegistPostOfficeClient ("fishpond_upgrade", this);
		// Clients are registered first, so the "fry_init" reply has a receiver.
		POST.MsgOut (NetMessageType.FishPoolInit);
	}

	/// <summary>
	/// Puts one fry of the given fry item into the pool.
	/// </summary>
	public void onFishPoolActionBirth (string fryId)
	{
		GameCenter.WINDOW.LoadingStart ();
		POST.MsgOut (NetMessageType.FishPoolAction, fryId, 1, (int)PoolFishActionType.Birth);
	}

	public void onFishPoolCapactiyUpgrade ()
	{
		GameCenter.WINDOW.LoadingStart ();
		POST.MsgOut (NetMessageType.FishPoolUpgrade);
	}

	public override void onMessage (string typeId, Hashtable msg)
	{
		// The error path ends the loading screen for FishPoolAction and FishPoolUpgrade.
		NetMessageType type = typeId == "fry_init" ? NetMessageType.FishPoolInit : typeId == "fry_oper" ? NetMessageType.FishPoolAction : NetMessageType.FishPoolUpgrade;
		if (!FishPoundInterface.IsReplyOk (type, msg)) {
			return;
		}
		fishPoolManager.UpdatePool (msg);
		// UIAquarium ends the first loading screen itself once isInit is set.
		if (isInit) {
			GameCenter.WINDOW.LoadingEnd ();
		}
		isInit = true;
		GameCenter.WINDOW.OnRefreshSpecial (WindowType.FishPoolWindow);
	}
}

/// <summary>
/// The pool as the server last sent it. A field missing from a reply keeps its value, and fish
/// already known are updated in place, so the UI's references to them stay current.
/// </summary>
public class FishPoolManager
{
	public int poolCapacity;
	public int poolHolding;
	public int honorCount;
	public IdWithCount[] fryItemCountList = new IdWithCount[0];
	public PoolFish[] fishList = new PoolFish[0];

	public void UpdatePool (Hashtable msg)
	{
		poolCapacity = int.Parse (PostOfficeWorker.getHashtableValue (msg, "capacity", poolCapacity.ToString ()));
		honorCount = int.Parse (PostOfficeWorker.getHashtableValue (msg, "honor", honorCount.ToString ()));
		fryItemCountList = FishPoundManager.GetItemList (msg, "fry_items", fryItemCountList);

		string fishJson = PostOfficeWorker.getHashtableValue (msg, "fry_list", null);
		if (fishJson != null) {
			List<PoolFish> list = new List<PoolFish> ();
			foreach (PoolFish fish in JsonUtility.FromJson<PoolFishList> ("{\"list\":" + fishJson + "}").list) {
				PoolFish known = System.Array.Find (fishList, f => f.fryId == fish.fryId);
				if (known != null) {
					known.updateWithInfo (fish);
					list.Add (known);
				} else {
					fish.checkStatus ();
					list.Add (fish);
				}
			}
			fishList = list.ToArray ();
		}
		poolHolding = fishList.Length;
	}
}
