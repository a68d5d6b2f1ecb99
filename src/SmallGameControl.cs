/*
 * Spawns one small-game prefab from games, chosen by GameCenter.NowSmallGameType, as a child of
 * this object. It rebuilds the game when the back-stage action fires or isTestFunction is ticked.
 * On destroy it resets the game type to 0, unregisters the action, reports leaving and removes the
 * spawned game.
 */
using UnityEngine;

public class SmallGameControl : MonoBehaviour {

	public bool isTestFunction;
	public GameObject[] games;
	private GameObject go;

	private string backStageActionId = "BACK_STAGE_ON_Game1";
	// Use this for initialization
	void Start () {
		makeGameGo();

		GameCenter.POST.RegistBackStageAction( backStageActionId , () => {
			Debug.Log( "[SMALLGAME CONTROL] Back Stage Notify!" );
			reStart();
		});
	}
	
	// Update is called once per frame
	void Update () {
		if( isTestFunction ) {
			isTestFunction = false;
			reStart();
		}
	}

	public void reStart() {
		DestroyImmediate( go );
		makeGameGo();
	}

	private void makeGameGo() {
		if( GameCenter.NowSmallGameType == 1 )
		{
			go = Instantiate( games[0] );
		}

		if( GameCenter.NowSmallGameType == 4 )
		{
			go = Instantiate( games[1] );
		}

		if( GameCenter.NowSmallGameType == 5 )
		{
			go = Instantiate( games[2] );
		}

		if( GameCenter.NowSmallGameType == 6 )
		{
			// Type 6 reuses the same prefab as type 1.
			go = Instantiate( games[0] );
		}

		if( GameCenter.NowSmallGameType == 7 )
		{
			go = Instantiate( games[3] );
		}

		go.transform.parent = this.transform;
	}

	void OnDestroy() {
		SoundManager.getInstance().PlayJackPotBingoSoundEffect( false , null );
		GameCenter.NowSmallGameType = 0;

		GameCenter.POST.RemoveBackStageAction( backStageActionId );
		GameCenter.POST.MsgOut( NetMessageType.SmallGameLeft );
		DestroyImmediate( go );
	}
}
