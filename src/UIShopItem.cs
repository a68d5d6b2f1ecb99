/*
 * Shop entry that shows a goods record's text and, when clicked, starts a purchase based on its
 * charge target type.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {
	public int index;
	public PaymentType paymentType;
	public ChargeTargetType type;

	public GameObject freeCoinHolder;
	public UILabel freeCoinLabel;
	public UILabel valueLabel;
	public UILabel rmbLabel;

	private UnionGoodsInfo nowInfo;

	private void Start() {
		UIEventListener.Get (this.gameObject).onClick = ClickItem;
	}

	public void UpdateItemInfo(UnionGoodsInfo info) {
		nowInfo = info;

		if (freeCoinHolder != null) {
			freeCoinHolder.SetActive(info.freeCoinValue > 0 ? true : false);
		}
		if (freeCoinLabel != null) {
			freeCoinLabel.text = info.freeCoinDesc;
		}
		valueLabel.text = info.coinDesc;
		rmbLabel.text = info.rmbDesc;
	}

	public void ClickItem(GameObject go) {
		// Coin goods open the shop's payment window in the OriginalVersion fork; otherwise they go
		// straight to a direct charge behind a loading screen. Diamond goods always charge
		// directly, and other types do nothing.
		switch (type) {
		case ChargeTargetType.Coin:
			if (GameCenter.IsNowFork (ForkIdentifier.OriginalVersion)) {
				GameCenter.WINDOW.windowShop.ShowPayment (nowInfo, type);
			} else {
				GameCenter.WINDOW.LoadingStart ();
				GameCenter.onEvroTixUserChargeUnionGoodsCoin (nowInfo, ChargePlatType.Direct);
			}
			break;
		case ChargeTargetType.Diamond:
			GameCenter.WINDOW.LoadingStart ();
			GameCenter.onEvroTixUserChargeUnionGoodsDiamond (nowInfo);
			break;
		default:
			break;
		}
	}
}
