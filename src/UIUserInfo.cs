/*
 * Keeps the name, coin and VIP labels in step with the current user, and opens the coin shop on
 * request.
 */
using UnityEngine;

public class UIUserInfo : MonoBehaviour {
	public UILabel nameLabel;
	public UISprite vip;
	public UILabel coinLabel;

	int nowCoin;
	int nowVip;

	void Start () {
		updataUserInfo ();
	}

	void Update () {
		// Polls every frame and rebuilds all labels only when coin, nickname or VIP level differ
		// from the cached values.
		if (nowCoin != GameCenter.NowUser.coin 
			|| !nameLabel.text.Equals (GameCenter.NowUser.userNickname)
			|| nowVip != GameCenter.NowUser.vipLevel) {
			updataUserInfo ();
		}
	}

	public void updataUserInfo(){
		UserData nowUser = GameCenter.NowUser;
		nowCoin = nowUser.coin;
		nowVip = nowUser.vipLevel;

		nameLabel.text = nowUser.userNickname;
		coinLabel.text = nowUser.coin.ToString ();
		vip.spriteName = "VIP" + nowUser.vipLevel.ToString ();
	}

    public void openShop()
    {
        GameCenter.WINDOW.OnlyOpenShopCoin();
    }
}
