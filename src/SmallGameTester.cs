/*
 * A test hook that registers with GameCenter.POST for "samllGame_into" and, when startTest is
 * ticked, sends SmallGameInto with testGameId. On a reply with status 0 it adds the post office
 * client for the returned game type, marked as a test, or for type 7 instantiates target under
 * itself.
 */
using UnityEngine;
using System.Collections;

public class SmallGameTester : PostOfficeClient {

	public int testGameId = 0;
	public bool startTest;
	public GameObject target;
	void Start () {
		GameCenter.POST.RegistPostOfficeClient("samllGame_into" , this);
	}

	void Update () {

		if(startTest){
			// Cleared before sending, so each tick of the inspector flag sends exactly one
			// request.
			startTest = false;
			GameCenter.POST.MsgOut(NetMessageType.SmallGameInto , testGameId);
		}
	}

	public override void onMessage( string typeId , Hashtable msg){

		switch(typeId){

		case "samllGame_into":
			this.onMsgSmallGameInto(msg);
			break;
		}

	}

	private void onMsgSmallGameInto(Hashtable msg){
		// A missing status defaults to "1", which is treated like a failure. int.Parse throws on
		// non-numeric text.
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg , "status" , "1"));


		if(status == 0){
			// A missing game_type defaults to 1. Types other than 1, 4, 5, 6 and 7 add nothing.
			switch(int.Parse(PostOfficeWorker.getHashtableValue(msg , "game_type" , "1"))){
			case 1:
				PostOfficeClientForSmallGameSlotMachines control1 = gameObject.AddComponent<PostOfficeClientForSmallGameSlotMachines>();
				control1.isOnTest = true;
			break;

			case 4:
				PostOfficeClientForSmallGameLaba control2 = gameObject.AddComponent<PostOfficeClientForSmallGameLaba>();
				control2.onTest = true;
				break;
			case 5:
				PostOfficeClientForSmallGameShark control3 = gameObject.AddComponent<PostOfficeClientForSmallGameShark>();
				control3.onTest = true;
				break;
			case 6:
				PostOfficeClientForRavine control4 = gameObject.AddComponent<PostOfficeClientForRavine>();
				control4.onTest = true;
				break;
			case 7:
				GameObject control5 = GameObject.Instantiate(target) as GameObject;
				// The copy of target is parented under the tester's transform.
				control5.transform.parent = transform;
				break;
			}
		}

		
	}

	public void sharkInitDone(){
		Debug.Log("sharkInitDone recevied");
	}

	public void ravineInitDone(){
		Debug.Log("ravineInitDone recevied");
	}
}
