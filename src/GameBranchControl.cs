/*
 * Sets up the battery and exchange buttons from scene and branch settings at start, and refreshes
 * the voucher label every frame while the exchange button is shown.
 */
using UnityEngine;

public class GameBranchControl : MonoBehaviour {
	public UIButton buttonBattery;
	public GameObject buttonExchange;
	public UILabel voucherCountLabel;

	// Use this for initialization
	void Start () {
		int layout = GameCenter.NowSceneSkillLayout[SkillType.Triple];
		buttonBattery.isEnabled = GameCenter.NowSceneSkillLayout[SkillType.Triple] >= 0;
		buttonExchange.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange && !GameCenter.IsPvpGameScene());
	}
	
	// Update is called once per frame
	void Update () {
		// Vouchers of 100000 or more are shown as whole units of 10000 with a suffix, so 123456
		// shows 12 plus the suffix.
		if(buttonExchange.activeSelf) voucherCountLabel.text = GameCenter.NowUser.voucher/100000>0?(GameCenter.NowUser.voucher/10000).ToString()+"万":GameCenter.NowUser.voucher.ToString();
	}
}
