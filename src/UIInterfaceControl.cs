/*
 * On Start, instantiates the interface prefab from GameCenter.GD.perfabCollection that matches
 * this scene's type; any type not listed spawns nothing.
 */
using UnityEngine;

public class UIInterfaceControl : MonoBehaviour {

	/// <summary>
	/// Set per scene, and read once in Start to pick the prefab.
	/// </summary>
	public SystemSceneType type;
	// Use this for initialization
	void Start () {
		switch(type){
		case SystemSceneType.Login:
			Instantiate(GameCenter.GD.perfabCollection.perfabForLoginInterface);
			break;
		case SystemSceneType.Lobby:
			Instantiate(GameCenter.GD.perfabCollection.perfabForLobbyInterface);
			break;
		case SystemSceneType.Game:
			Instantiate(GameCenter.GD.perfabCollection.perfabForGameInterface);
			break;
		case SystemSceneType.FishPool:
			Instantiate(GameCenter.GD.perfabCollection.perfabForFishPoundInterface);
			break;
		case SystemSceneType.SignupPK:
			Instantiate(GameCenter.GD.perfabCollection.perfabForPKSignupInterface);
			break;
		case SystemSceneType.SmallGame:
			Instantiate(GameCenter.GD.perfabCollection.perfabForMiniGameInterface);
			break;
		default:
			break;
		}
	}
}
