using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Logic of the fish pond, beside UIFishPound in the pond interface. It asks the server for the pond
/// when it starts, keeps the pond in fishPoundManger and sends the pond actions; the feed-one and
/// sale actions work on the fish shown in the pond screen's detail panel. Each reply carries
/// status/desc and the pond fields that changed.
/// </summary>
public class FishPoundInterface : PostOfficeClient
{
	public FishPoundManager fishPoundManger = new FishPoundManager ();
	public UIFishPound UIFISHPOUND;
	public bool isInit;
	private PostOffice POST;

	static readonly Dictionary<string, NetMessageType> replyTypes = new Dictionary<string, NetMessageType> {
		{ "fry_new_init", NetMessageType.FishPoundInit },
		{ "fry_new_use", NetMessageType.FishPoundNew },
		{ "fry_new_feed_one", NetMessageType.FishPoundFeedOne },
		{ "fry_new_feed_all", NetMessageType.FishPoundFeedAll },
		{ "fry_new_sale", NetMessageType.FishPoundSale },
		{ "fishpond_new_upgrade", NetMessageType.FishPoundUpgrade },
	};

	void Start ()
	{
		// The pond screen sits on the same interface object unless the prefab names another.
		if (UIFISHPOUND == null) {
			UIFISHPOUND = GetComponent<UIFishPound> ();
		}
		POST = GameCenter.POST;
		foreach (string typeId in replyTypes.Keys) {
			POST.RegistPostOfficeClient (typeId, this);
		}
		POST.MsgOut (NetMessageType.FishPoundInit);
	}

	public void onActionBirthFish (string fryId)
	{
		sendAction (NetMessageType.FishPoundNew, fryId);
	}

	public void onActionFeedOne ()
	{
		sendAction (NetMessageType.FishPoundFeedOne, UIFISHPOUND.selectFishItem.nowFish.fryId);
	}

	public void onActionFeedAll ()
	{
		sendAction (NetMessageType.FishPoundFeedAll);
	}

	public void onActionSaleFish ()
	{
		sendAction (NetMessageType.FishPoundSale, UIFISHPOUND.selectFishItem.nowFish.fryId);
	}

	public void onActionUpgradePound ()
	{
		sendAction (NetMessageType.FishPoundUpgrade);
	}

	void sendAction (NetMessageType type, params object[] list)
	{
		GameCenter.WINDOW.LoadingStart ();
		POST.MsgOut (type, list);
	}

	public override void onMessage (string typeId, Hashtable msg)
	{
		GameCenter.WINDOW.LoadingEnd ();
		if (!IsReplyOk (replyTypes [typeId], msg)) {
			return;
		}
		fishPoundManger.UpdatePound (msg);
		if (!isInit) {
			isInit = true;
			UIFISHPOUND.InitEnd ();
		}
		// A sold fish leaves the detail panel; a fish still in the pond is shown with its new state.
		if (UIFISHPOUND.selectFishItem.gameObject.activeSelf && System.Array.IndexOf (fishPoundManger.fishList, UIFISHPOUND.selectFishItem.nowFish) < 0) {
			UIFISHPOUND.LookFish (null);
		}
		UIFISHPOUND.UpdateSelectFish ();
		GameCenter.WINDOW.OnRefreshSpecial (WindowType.FishPoundWindow);
	}

	/// <summary>
	/// A failed reply (status not 0) shows its desc, or else the text of its ErrorDefine code.
	/// </summary>
	public static bool IsReplyOk (NetMessageType type, Hashtable msg)
	{
		int status = int.Parse (PostOfficeWorker.getHashtableValue (msg, "status", "0"));
		if (status != 0) {
			if (msg.ContainsKey ("desc")) {
				GameCenter.UserOnErrorRespones (type, PostOfficeWorker.getHashtableValue (msg, "desc"));
			} else {
				GameCenter.UserOnErrorRespones (type, (ErrorDefine)status);
			}
		}
		return status == 0;
	}
}

/// <summary>
/// The pond as the server last sent it. A field missing from a reply keeps its value, and fish
/// already known are updated in place (by fryId), so the UI's references to them stay current.
/// </summary>
public class FishPoundManager
{
	public int poolCapacity;
	public int poolHolding;
	public IdWithCount[] fryItemCountList = new IdWithCount[0];
	public IdWithCount[] fishFoodCountList = new IdWithCount[0];
	public IdWithCount[] fullFeedFoodCost = new IdWithCount[0];
	public PoundFish[] fishList = new PoundFish[0];

	public void UpdatePound (Hashtable msg)
	{
		poolCapacity = int.Parse (PostOfficeWorker.getHashtableValue (msg, "capacity", poolCapacity.ToString ()));
		fryItemCountList = GetItemList (msg, "fry_items", fryItemCountList);
		fishFoodCountList = GetItemList (msg, "food_items", fishFoodCountList);
		fullFeedFoodCost = GetItemList (msg, "feed_all_cost", fullFeedFoodCost);

		string fishJson = PostOfficeWorker.getHashtableValue (msg, "fry_list", null);
		if (fishJson != null) {
			List<PoundFish> list = new List<PoundFish> ();
			foreach (PoundFish fish in JsonUtility.FromJson<PoundFishList> ("{\"list\":" + fishJson + "}").list) {
				PoundFish known = System.Array.Find (fishList, f => f.fryId == fish.fryId);
				if (known != null) {
					known.updateWithInfo (fish);
				}
				list.Add (known != null ? known : fish);
			}
			fishList = list.ToArray ();
		}
		poolHolding = fishList.Length;
	}

	/// <summary>
	/// Reads a JSON array of items from the reply; JsonUtility cannot parse a top-level array, so it
	/// is wrapped as {"list":[...]}.
	/// </summary>
	public static IdWithCount[] GetItemList (Hashtable msg, string key, IdWithCount[] keep)
	{
		string json = PostOfficeWorker.getHashtableValue (msg, key, null);
		return json == null ? keep : JsonUtility.FromJson<IdWithCountList> ("{\"list\":" + json + "}").list;
	}
}
