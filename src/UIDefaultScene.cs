/*
 * Shows a room-entry button for one scene type: its coin requirement, gun ratio, minimum gun value
 * and live player count. For the six classic scene types it tints the button white or black by
 * whether the user's max gun value meets the scene minimum, and that tint alone decides whether a
 * click enters the scene.
 */
using UnityEngine;

public class UIDefaultScene : MonoBehaviour {
    /// <summary>
    /// 场景类型
    /// </summary>
	public SceneDetailType type;
    /// <summary>
    /// 是否是经典类型场景
    /// </summary>
	bool isClassScene;
	public UILabel needGunValueLabel;
	public UILabel peopleNumLabel;
	public UILabel needCoinLabel;
	public UISprite sceneSp;
	public UISprite sceneRatioSp;
	public UILabel ratioLabel;

	void Awake()
	{
		// The click handler is set in Awake, so it is in place before Start fills the labels.
		UIEventListener.Get(this.gameObject).onClick = buttonOnClick;
	}
	// Use this for initialization
	void Start () {
		CheckSceneInfo();
	}
	/// <summary>
	/// Check the active and name of the battle machine
	/// </summary>
	public void CheckSceneInfo()
	{
		// Falls back to empty text when the coin-limit table is missing or has no entry for this
		// type.
		needCoinLabel.text =GameCenter.SecneCoinLimitDesc!=null&&GameCenter.SecneCoinLimitDesc.ContainsKey(type)
            ?GameCenter.SecneCoinLimitDesc[type]:string.Empty;
		// Only these six types count as classic; for any other type the player count is never
		// refreshed and clicks do nothing.
		isClassScene = type == SceneDetailType.PVENewbie
		|| type == SceneDetailType.PVEMiddle
		|| type == SceneDetailType.PVEPro
		|| type == SceneDetailType.PVEMasterI
		|| type == SceneDetailType.PVEMasterII
		|| type == SceneDetailType.BigFish;
		
		if (ratioLabel!=null)
		{
			ratioLabel.text = GameCenter.GD.GetSceneInfo(type).gunRatio.ToString()+"倍场";
		}
		
        if (!GameCenter.IsSimplifyPackage)
        {
            needGunValueLabel.text = GameCenter.GD.GetSceneInfo(type).minGunValue.ToString();
            if (sceneRatioSp != null)
            {
                // The sprite name is built from the ratio; a ratio of 2 gives
                // "ButtonscenesRate_02".
                sceneRatioSp.spriteName = "ButtonscenesRate_0" + GameCenter.GD.GetSceneInfo(type).gunRatio.ToString();
                sceneRatioSp.MakePixelPerfect();
            }
			
            if (isClassScene)
            {
                // A user whose max gun value equals the minimum is unlocked (white); a smaller
                // value locks the scene (black).
                if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(type).minGunValue)
                {
                    if (sceneRatioSp != null) sceneRatioSp.color = Color.white;
					sceneSp.color = Color.white;

                }
                else
                {
                    if (sceneRatioSp != null) sceneRatioSp.color = Color.black;
					sceneSp.color = Color.black;
				
                }

            }

        }
	}
	
	// Update is called once per frame
	void Update()
    {
        // The player count is refreshed every frame for classic scenes.
        if (isClassScene)
        {
            SetInfo();
        }
	}
	/// <summary>
	/// set the info of the battle machine
	/// </summary>
	public void SetInfo()
	{
		if (peopleNumLabel != null)
		{
				peopleNumLabel.text = GameCenter.GetRoomPlayerCount(type).ToString();
		}
	}
	public void buttonOnClick(GameObject go)
	{
		// The white tint works as the unlocked flag. In the simplified package the tint is never
		// set here, so the sprite's initial color decides.
		if (isClassScene && sceneSp.color == Color.white)
		{
				GameCenter.GotoGameScene(type);
		}
		
	}
}
