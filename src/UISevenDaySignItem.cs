/*
 * Shows one day's sign-in state: status 1 marks it finished, -1 shows the supplement marker and
 * enables the sign button's collider, and 0 hides both markers. Other values leave the markers
 * unchanged but turn the collider off.
 */
using UnityEngine;

public class UISevenDaySignItem : MonoBehaviour {
	public GameObject finishSign;
	public GameObject supplementSign;
	public GameObject buttonSign;

	public SevenDialSignInfo nowInfo;

	void Start () {
	
	}

	public void UpdateSevenDaySign(SevenDialSignInfo info) {
		nowInfo = info;
		switch (info.status) {
			case 1:
				finishSign.SetActive(true);
				supplementSign.SetActive(false);
				break;
			case 0:
				finishSign.SetActive(false);
				supplementSign.SetActive(false);
				break;
			case -1:
				finishSign.SetActive(false);
				supplementSign.SetActive(true);
				break;
			default:
				break;
		}
		buttonSign.GetComponent<BoxCollider> ().enabled = info.status == -1;
	}
}
