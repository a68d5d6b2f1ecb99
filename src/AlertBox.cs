/*
 * A single shared modal dialog that offers an alert panel and a notice panel, and registers itself
 * as GameCenter.ALERT when it wakes. Each public Creat method passes its texts and callbacks to
 * creatBox or creatNotic. Those store the callbacks in the shared action and cancelAction fields,
 * fill the labels, and call openAlertBox, which shows the panel and sends OnAlertStart to the
 * UIRoot. OnAction and OnCancel hide both panels, send OnAlertEnd, and then run the stored
 * callback. Both panels use the same two callback fields, so opening a second dialog before the
 * first is answered replaces the first dialog's callbacks.
 */
using UnityEngine;
using System;

public class AlertBox : MonoBehaviour
{

	public GameObject holder;
	public GameObject alert;

	public UILabel titleLabel;
	public UILabel alertLabel;

	public UILabel buttonActionLabel;
	public UILabel buttonCancelLabel;
	public GameObject buttonConfirm;
	public GameObject buttonCancel;
	public GameObject buttonX;

	public GameObject notic;
	public UILabel noticTitleLabel;
	public UILabel noticAlertLabel;
	public UILabel noticButtonActionLabel;
	public UILabel noticButtonCancelLabel;
	public GameObject noticButtonConfirm;
	public GameObject noticButtonCancel;


	private Action action;
	private Action cancelAction;

	void Awake ()
	{
		// Awake sets the static reference, so callers can reach GameCenter.ALERT only after this
		// object has woken; a second AlertBox would overwrite it.
		GameCenter.ALERT = this;
	}

	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
	}

	public void CreatAlertBox (string _desc, Action _action, string _title = "确认信息", string _confirm = "确定", string _cancel = "取消", Action _cancelAction = null)
	{
		creatBox (_desc, _action, _cancelAction, _title, _confirm, _cancel, true);
	}

	/// <summary>
	/// This overload lets a caller pass a cancel callback positionally while keeping the default
	/// title and button texts.
	/// </summary>
	public void CreatAlertBox (string _desc, Action _action, Action _cancelAction)
	{
		creatBox (_desc, _action, _cancelAction, "确认信息", "确定", "取消", true);
	}

	/// <summary>
	/// Single-button form: the cancel label gets an empty string, and needCancelButton false hides
	/// the cancel button and centres confirm.
	/// </summary>
	public void CreatWarningBox (string _desc, Action _action = null, string _title = "确认信息", string _confirm = "确定")
	{
		creatBox (_desc, _action, null, _title, _confirm, string.Empty, false);
	}

	/// <summary>
	/// The notice is opened with needCancelButton false, so its cancel button is hidden and confirm
	/// is centred, even though cancel text and a cancel callback are still stored.
	/// </summary>
	public void CreatUrgentNotice(string _desc, Action _action, string _title="紧急公告", string _confirm = "确定", string _cancel = "取消", Action _cancelAction = null)
	{
		creatNotic (_desc, _action, _cancelAction, _title, _confirm, _cancel, false);
	}

	public void CreatAlertBoxNeedButtonX (string _desc, Action _action, string _title = "确认信息", string _confirm = "确定", string _cancel = "取消", Action _cancelAction = null)
	{
		creatBox (_desc, _action, _cancelAction, _title, _confirm, _cancel, true, true);
	}

	private void creatBox (string _desc, Action _action, Action _cancelAction, string _title, string _confirm, string _cancel, bool needCancelButton ,bool needButtonX = false)
	{
		action = _action;
		cancelAction = _cancelAction;
		titleLabel.text = _title;
		alertLabel.text = _desc;
		buttonActionLabel.text = _confirm;
		buttonCancelLabel.text = _cancel;
		buttonCancel.SetActive(needCancelButton);
		buttonX.SetActive (needButtonX);
		// With a cancel button, confirm sits to its left at x -160; alone it is centred at x 0.
		// The y stays at -204.
		buttonConfirm.transform.localPosition = new Vector3 (needCancelButton ? -160 : 0, -204, 0);

		openAlertBox(alert);
        // ScaleFrom animates from one tenth scale up to the current scale, so the scale is reset
        // first and the pop-in always ends at full size.
        alert.transform.localScale = Vector3.one;
        iTween.ScaleFrom(alert, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	private void creatNotic (string _desc, Action _action, Action _cancelAction, string _title, string _confirm, string _cancel, bool needCancelButton)
	{
		action = _action;
		cancelAction = _cancelAction;
		noticTitleLabel.text = _title;
		noticAlertLabel.text = _desc;
		noticButtonActionLabel.text = _confirm;
		noticButtonCancelLabel.text = _cancel;
		noticButtonCancel.SetActive(needCancelButton);
		// Same layout rule as the alert panel, with the notice panel's own offsets: x -220 or 0, y
		// -293.
		noticButtonConfirm.transform.localPosition = new Vector3 (needCancelButton ? -220 : 0, -293, 0);

		openAlertBox (notic);
		notic.transform.localScale = Vector3.one;
        iTween.ScaleFrom(notic, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void OnAction ()
	{
		// The box closes before the action runs, so an action that opens a new dialog keeps it open.
		Action confirmed = action;
		closeAlertBox ();
		if (confirmed != null) {
			confirmed ();
		}
	}

	public void OnCancel ()
	{
		// Same order as OnAction: the dialog is hidden and OnAlertEnd is sent before the cancel
		// callback runs.
		Action cancelled = cancelAction;
		closeAlertBox ();
		if (cancelled != null) {
			cancelled ();
		}
	}

	private void openAlertBox (GameObject go)
	{
		go.SetActive (true);
		holder.SetActive (true);

		// A UIRoot must exist in the scene, or FindObjectOfType returns null. DontRequireReceiver
		// avoids an error when nothing on that object handles OnAlertStart.
		FindObjectOfType<UIRoot> ().gameObject.SendMessage ("OnAlertStart", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Both panels are hidden whichever one was open. notic is null-checked here, but alert is not,
	/// so alert must always be assigned.
	/// </summary>
	public void closeAlertBox ()
	{
		alert.SetActive (false);
		if (notic != null) {
			notic.SetActive (false);
		}
		holder.SetActive (false);
		
		FindObjectOfType<UIRoot> ().gameObject.SendMessage ("OnAlertEnd", null, SendMessageOptions.DontRequireReceiver);

	}

	public bool IsOnAlert ()
	{
		// holder is the backdrop shared by both panels, so this reports whether either dialog is
		// open.
		return holder.activeSelf;
	}

}
