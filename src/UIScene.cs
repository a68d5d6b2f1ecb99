/*
 * Represents one lobby scene entry. Awake instantiates the normal scene prefab under it and, if a
 * second prefab exists, a PVP one, and ChangeScene switches between the two. Start shows the
 * scene's minimum gun value, PVE types refresh the room player count every frame, and a click
 * either enters the scene or checks the PK ticket.
 */
using UnityEngine;

public class UIScene : MonoBehaviour {
	
	public SceneDetailType type;
	public GameObject[] scenePrefabs;
	
	public UILabel needGunValueLabel;
	public UILabel peopleNumLabel;
	
	GameObject sceneGo;
	GameObject scenePvp;
	
	public UISprite sceneSp;
	public Spine.Unity.SkeletonAnimation sceneAnimation;
	
	// Use this for initialization
	
	void Awake()
	{
		CreatScene();
		CreatPVP();
	}
	void Start () {
		
		needGunValueLabel.text = GameCenter.GD.GetSceneInfo(type).minGunValue.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro)
		{
			SetInfo();
		}
	}
	
	public void CreatScene()
	{
		// The new object's UISprite and SkeletonAnimation replace the inspector values; CreatPVP
		// overwrites sceneAnimation again when a PVP prefab exists.
		sceneGo = GameObject.Instantiate(scenePrefabs[0]) as GameObject;
		sceneSp = sceneGo.GetComponent<UISprite>();
		sceneAnimation = sceneGo.GetComponent<Spine.Unity.SkeletonAnimation>();
		sceneGo.transform.parent = transform;
		// A prefab without a UISprite is scaled up 90 times. One with a UISprite keeps unit scale
		// and draws at depth 1.
		if(sceneGo.GetComponent<UISprite>() == null)
		{
			sceneGo.transform.localPosition = Vector3.zero;
			sceneGo.transform.localScale = Vector3.one * 90;
		}
		else
		{
			sceneGo.transform.localPosition = Vector3.zero;
			sceneGo.transform.localScale = Vector3.one;
			sceneGo.GetComponent<UISprite>().depth = 1;
		}
	}
	
	public void CreatPVP()
	{
		if(scenePrefabs.Length > 1)
		{
			scenePvp = GameObject.Instantiate(scenePrefabs[1]) as GameObject;
			sceneAnimation = scenePvp.GetComponent<Spine.Unity.SkeletonAnimation>();
			scenePvp.transform.parent = transform;
			if(scenePvp.GetComponent<UISprite>() == null)
			{
				scenePvp.transform.localPosition = Vector3.zero;
				scenePvp.transform.localScale = Vector3.one * 90;
			}
			else
			{
				scenePvp.transform.localPosition = Vector3.zero;
				scenePvp.transform.localScale = Vector3.one;
				scenePvp.GetComponent<UISprite>().depth = 1;
			}
		}	
	}
	
	public void ChangeScene(SceneDetailType type)
	{
		// Only these two types switch views; any other type leaves both objects as they are.
		switch(type)
		{
			case SceneDetailType.PVPGrandPrize:
				if(scenePvp != null)
				{
					scenePvp.SetActive(true);
				}
				sceneGo.SetActive(false);
				break;
			case SceneDetailType.PVENewbie:
				if(scenePvp != null)
				{
					scenePvp.SetActive(false);
				}
				sceneGo.SetActive(true);
				break;
		}
	}
	
	public void SetInfo()
	{
		peopleNumLabel.text = GameCenter.GetRoomPlayerCount(type).ToString();
	}
	
	
	public void OnClick()
	{
		
		// Each branch acts only at unit scale, so an entry at any other scale ignores the click.
		// The PVP grand prize goes through the PK ticket check instead of entering directly.
		if(type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle)
		{
			if(transform.localScale == Vector3.one)
			{
				GameCenter.GotoGameScene(type);
				return;
			}
		}
		
		if(type == SceneDetailType.PVPGrandPrize)
		{
			if(transform.localScale == Vector3.one)
			{
				GameCenter.CheckPKTicketInfo();
				return;
			}
		}
		
		if(type == SceneDetailType.PVEPro)
		{
			if(transform.localScale == Vector3.one)
			{
				GameCenter.GotoGameScene(type);
				return;
			}
		}
	}
}
