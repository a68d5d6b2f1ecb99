/*
 * Runs a seven-day sign-in and prize-wheel panel whose live data sits in a
 * PostOfficeClientForSevenDial component on the same GameObject. OpenSevenDayDialRoll creates that
 * client on its first call and fills the panel only on a later call. It then reads sign records,
 * box states and roll counts from the client and dial layouts from GameCenter.SevenDialLocalData.
 * User actions go to the client; ResultForSevenDialRoll spins the dial and showReward reveals the
 * prize after the spin. sevenDialDataIndex picks the dial layout, the roll cost and the prize
 * lookup alike.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UISevenDayDialRollControl : MonoBehaviour {
	public GameObject holder;
	public UISevenDaySignItem[] sevenDaySignItems;
	public UISevenDaySignItem sevenBoxItem;
	public GameObject sevenBoxEff;
	public GameObject sevenBoxTip;
	public UIButton buttonSevenBox;
	public UILabel leftCountLabel;
	public UILabel sevenDialLabel;
	public UIButton buttonLeft;
	public UIButton buttonRight;
	public GameObject dial;
	public UIButton buttonLuckDraw;
	public GameObject buttonLuckDrawEff;
	public UIItem rewardItem;
	public GameObject rewardHolder;
	public GameObject ruleHolder;
	public UILabel ruleLabel;
	public UILabel pointerLabel;
	public UIButton buttonGoddessBox;
	public GameObject goddessNotActiveTip;
	public GameObject goddessActiveTip;
	public UIGoddessBoxItem goddessBoxItem;
	public GameObject buttonPay;
	public GameObject paymentHolder;
	public UILabel payValueLabel;
	public GameObject goddessBoxEff;
	public UITurntableItem[] turnTabelItems;

	public UIActiveInfo[] otherUI;

	private int sevenDialDataIndex;
	private int nowSevenDialRollCost;
	private int turnTableResult;

	private PostOfficeClientForSevenDial sevenDayClient;
	private bool isInit;

	/// <summary>
	/// Set the first time the panel leaves dial 0 after the free rolls run out, so
	/// CloseRewardHolder makes that jump only once.
	/// </summary>
	private bool isChanged;

	public GameObject vipTip;
	public UILabel vipTipText;

	/// <summary>
	/// Extra prize count added in showReward; UpdateSevenDial calls UpdateLeftCount without it,
	/// which resets this to 0.
	/// </summary>
	private int vipAddon;

	private void Start() {
		UIEventListener.Get(sevenBoxTip).onClick = finishSevenDialRecorder;
	}

	private void Update() {
		// The goddess box countdown is refreshed each frame, but only while that item is visible
		// and the box status is 3.
		if (sevenDayClient != null && sevenDayClient.isHasLastBoxETA && goddessBoxItem.gameObject.activeSelf == true) {
			if (sevenDayClient.lastBoxStatus == 3) {
				goddessBoxItem.UpdateTime(sevenDayClient.getLastBoxETA());
			}
		}
	}

	private void finishSevenDialRecorder(GameObject go) {
		sevenBoxTip.SetActive(false);
		GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishSevenDialSevenBoxIntro,true);
	}

	public void OpenSevenDayDialRoll(int uiStatus = 0) {
		// Unity's null check also holds for a component destroyed by CloseSevenDayDialRoll, so
		// reopening adds a fresh client; this branch adds it and shows nothing yet.
		if (sevenDayClient == null) {
			sevenDayClient = this.gameObject.AddComponent<PostOfficeClientForSevenDial>();
		} else {
			if (!isInit) {
				isInit = true;
				// Starts at 1, so the first sign item never gets the make-up click handler.
				for (int i = 1; i < sevenDaySignItems.Length; i++) {
					UIEventListener.Get(sevenDaySignItems[i].buttonSign).onClick = onUserMakeupSevenDial;
				}
				ruleLabel.text = GameCenter.SevenDialLocalData.docData[0].Replace("@n","\n").Replace("@l","[").Replace("@r","]");
			}
			// Out-of-range values fall back to 0, e.g. with two otherUI entries uiStatus 5 shows
			// entry 0; only the chosen entry's objects are then enabled.
			uiStatus = (uiStatus < otherUI.Length && uiStatus >= 0) ? uiStatus : 0;
            for (int j = 0; j < otherUI.Length; j++)
            {
                foreach (var item in otherUI[j].uiList)
                {
                    item.SetActive((j == uiStatus));
                }
            }
			holder.SetActive(true);
			UpdateSevenDaySign(sevenDayClient.signInfoList);
			UpdateSevenBox(sevenDayClient.sevenBoxStatus);
			UpdateSevenDial(sevenDialDataIndex);
			UpdateGoddessBox(sevenDayClient.lastBoxStatus);
		}
	}

	public void CloseSevenDayDialRoll() {
		// The field still points at the destroyed client, and isInit stays true, so handlers and
		// rule text are not set up again on reopen.
		Destroy(this.gameObject.GetComponent<PostOfficeClientForSevenDial>());
		ClosePayment ();
		holder.SetActive(false);
        GameCenter.UserClosePopupWindow(PopupWindowType.SevenBox);
	}

	public void UpdateSevenDaySign(SevenDialSignInfo[] infos) {
		for (int i = 0; i < sevenDaySignItems.Length; i++) {
			sevenDaySignItems[i].UpdateSevenDaySign(infos[i]);
		}
	}

	public void UpdateSevenBox(int status) {
		// Status 0 shows the supplement marker and leaves the button disabled; 1 shows the
		// finished marker, the effect and a clickable button; 2 or more switches sprite and turns
		// off the UIButton component while isEnabled stays true.
		sevenBoxItem.finishSign.SetActive(status != 0);
		sevenBoxItem.supplementSign.SetActive(status == 0);
		buttonSevenBox.normalSprite = status <= 1 ? "turntable_box1" : "turntable_box2";
		buttonSevenBox.enabled = status <= 1;
		buttonSevenBox.isEnabled = status != 0;
		sevenBoxEff.SetActive(status == 1);
		sevenBoxTip.SetActive (!GameCenter.GetUserSignRecorder (UserSignRecorderType.IsFinishSevenDialSevenBoxIntro));
	}

	public void UpdateGoddessBox(int status) {
		// Status 0 shows the not-active tip and 1 the active tip with its effect; above 1 the box
		// item appears with the client's content, and the pay button needs status 3 plus a
		// charge-card box.
		buttonGoddessBox.normalSprite = status == 0 ? "God_02" : "God_03";
		buttonGoddessBox.hoverSprite = buttonGoddessBox.normalSprite;
		buttonGoddessBox.pressedSprite = buttonGoddessBox.normalSprite;
		buttonGoddessBox.disabledSprite = buttonGoddessBox.normalSprite;

		goddessBoxEff.SetActive(status == 1);

		goddessNotActiveTip.SetActive(status == 0);
		goddessActiveTip.SetActive(status == 1);

		if (status > 1) {
			goddessBoxItem.gameObject.SetActive(true);
			goddessBoxItem.UpdateGoddessBoxItem(sevenDayClient.lastBoxContent,status);
		} else {
			goddessBoxItem.gameObject.SetActive(false);
		}

		buttonPay.SetActive(sevenDayClient.isLastBoxChargeCard && status == 3);
	}

	public void ShowPayment() {
		paymentHolder.SetActive (true);
		payValueLabel.text = sevenDayClient.lastBoxValue.ToString () + "元";
	}

	public void ClosePayment() {
		paymentHolder.SetActive (false);
	}

	public void onUserUseChargeCardAli () {
		// The charge request is sent before the panel closes, because closing destroys the client
		// component.
		sevenDayClient.onUserUseChargeCard (ChargePlatType.Ali);
		CloseSevenDayDialRoll ();
	}

	public void onUserUseChargeCardWeChat () {
		sevenDayClient.onUserUseChargeCard (ChargePlatType.WeChat);
		CloseSevenDayDialRoll ();
	}

	public void UpdateLeftCount(int freeCount,int payCount,int vipAdd = 0) {
		// Cost 0 shows and checks the free count, any other cost the paid count; the draw button
		// and its effect depend on that count being above 0.
		leftCountLabel.text = nowSevenDialRollCost == 0 ? freeCount.ToString() : payCount.ToString();
		buttonLuckDraw.isEnabled = nowSevenDialRollCost == 0 ? freeCount > 0 : payCount > 0;
		buttonLuckDrawEff.SetActive(buttonLuckDraw.isEnabled);

		vipAddon = vipAdd;
	}
	public void LeftArrow() {
		if (sevenDialDataIndex > 0) {
			sevenDialDataIndex--;
			UpdateSevenDial(sevenDialDataIndex);
		}
	}

	public void RightArrow() {
		if (sevenDialDataIndex < GameCenter.SevenDialLocalData.dialData.Length - 1) {
			sevenDialDataIndex++;
			UpdateSevenDial(sevenDialDataIndex);
		}
	}

	private void UpdateSevenDial(int index) {
		UpdataSevenDialRoll(GameCenter.SevenDialLocalData.dialData[index]);
		UpdateSevenDialDesc(GameCenter.SevenDialLocalData.dialData[index].cost);

		UpdateLeftCount(sevenDayClient.freeRollLeft,sevenDayClient.payRollLeft);
		// The VIP tip appears only on dial 0, and only when the client has addon text.
		if (vipTip != null) {
			if (index == 0) {
				vipTip.SetActive(!string.IsNullOrEmpty(sevenDayClient.freeRollVipAddon));
				vipTipText.text = sevenDayClient.freeRollVipAddon;
			} else {
				vipTip.SetActive(false);
			}
		}
	}

	private void deleteTweenScale() {
		sevenDialLabel.gameObject.GetComponent<TweenScale>().enabled = false;
		buttonLeft.gameObject.GetComponent<TweenScale>().enabled = false;
		buttonRight.gameObject.GetComponent<TweenScale>().enabled = false;

		sevenDialLabel.transform.localScale = Vector3.one;
		buttonLeft.transform.localScale = Vector3.one * 1.2f;
		buttonRight.transform.localScale = Vector3.one * 1.2f;
	}

	public void UpdataSevenDialRoll(SevenDialPanelInfo info) {
		for (int i = 0; i < turnTabelItems.Length; i++) {
			turnTabelItems[i].UpdateItemInfo(info.desc[i]);
		}
	}

	public void UpdateSevenDialDesc(int cost) {
		nowSevenDialRollCost = cost;
		sevenDialLabel.text = cost == 0 ? "免费" : cost.ToString();
		pointerLabel.text = cost == 0 ? "免费\n抽奖" : "金币\n抽奖";
	}

	public void ResultForSevenDialRoll(string result) {
		GameCenter.UILOBBY.showWaiting ();
		// Each prize index shifts the final angle by 36 degrees, e.g. index 3 gives -1782 + 108 =
		// -1674; the waiting overlay stays up through the 5 second spin.
		turnTableResult = GameCenter.SevenDialLocalData.dialData[sevenDialDataIndex].getPrizeIndex(result);
		dial.transform.DORotate(new Vector3(0,0,(-1782 + turnTableResult * 36)),5,RotateMode.FastBeyond360).SetEase(Ease.InOutCirc);
       
		StartCoroutine(showReward());
	}

	private IEnumerator showReward() {
		// Waits 6 seconds so the prize appears after the 5 second spin, then reads
		// sevenDialDataIndex as it is at that moment, not as it was when the roll started.
		yield return new WaitForSeconds(6f);
		DialItemInfo info = GameCenter.SevenDialLocalData.dialData[sevenDialDataIndex].desc[turnTableResult];
		IdWithCount riwc = new IdWithCount ();
		riwc.id = info.itemName;
		// e.g. a slot worth 100 with vipAddon 20 shows 120.
		riwc.count = info.count + vipAddon;
		rewardItem.UpdateItem(riwc,false);
		rewardHolder.SetActive(true);

        GameCenter.UILOBBY.closeWating ();
    }

	public void CloseRewardHolder() {
		rewardHolder.SetActive(false);
		// After the last free roll on dial 0, jumps once to dial 2 and pulses the label and arrows
		// until deleteTweenScale stops them 2 seconds later.
		if (sevenDialDataIndex == 0 && sevenDayClient.freeRollLeft == 0 && !isChanged) {
			isChanged = true;
			sevenDialDataIndex += 2;
			UpdateSevenDial(sevenDialDataIndex);
			sevenDialLabel.gameObject.GetComponent<TweenScale>().enabled = true;
			buttonLeft.gameObject.GetComponent<TweenScale>().enabled = true;
			buttonRight.gameObject.GetComponent<TweenScale>().enabled = true;
			Invoke("deleteTweenScale",2f);
		}
	}

	public void ShowRule() {
		ruleHolder.SetActive(true);
	}
	public void CloseRule() {
		ruleHolder.SetActive(false);
	}

	public void onUserRollSevenDial () {
		sevenDayClient.onUserRollSevenDial (nowSevenDialRollCost);
	}

	public void onUserMakeupSevenDial (GameObject go) {
		// The sign item that is a parent of the clicked button supplies the day time sent to the
		// client.
		sevenDayClient.onUserMakeupSevenDial (go.GetComponentInParent<UISevenDaySignItem>().nowInfo.time);
	}

	public void onUserOpenSevenBox (GameObject go) {
		sevenDayClient.onUserOpenSevenBox ();
	}

	public void onUserOpenLastBox () {
		// A request is sent only for status 1, the state that shows the active tip.
		if (sevenDayClient.lastBoxStatus == 1) {
			sevenDayClient.onUserOpenLastBox ();
		}
	}
}
