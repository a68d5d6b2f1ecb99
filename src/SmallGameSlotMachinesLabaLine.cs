/*
 * Shows one prize-line overlay and hides it again 2 s later. Each call starts its own timer, so
 * showing it again within 2 s still hides it when the earlier timer ends.
 */
using UnityEngine;
using System.Collections;

public class SmallGameSlotMachinesLabaLine : MonoBehaviour {
	private float hideDuration = 2f;
	void Start () {
		
	}
	
	void Update () {
		
	}

	public void showDelayHide () {
		this.gameObject.SetActive(true);
		StartCoroutine(hide());
	}

	IEnumerator hide () {
		yield return new WaitForSeconds(hideDuration);
		this.gameObject.SetActive(false);
	}

}
