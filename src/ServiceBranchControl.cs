/*
 * Fills the customer-service labels once at start from the current branch settings. It shows the
 * online-service button only when the lobby setting enables it, and OpenCustomServiceView forwards
 * the button press to GameCenter.
 */
using UnityEngine;

public class ServiceBranchControl : MonoBehaviour {

	public UILabel webSiteLabel;
	public UILabel phone400Label;
	public UILabel qqLabel;
	public UILabel copyrightLabel;
	public UILabel companyLabel;
	public UIButton buttonOnlineService;
	// Use this for initialization
	void Start () 
	{
		CustomServiceBranchSetting cbs = GameCenter.NowBranchSetting.customServiceSetting;
		webSiteLabel.text = cbs.webSite;
		phone400Label.text = cbs.phone400;
		qqLabel.text = cbs.qqNumber;
		copyrightLabel.text = cbs.copyright;
		companyLabel.text = cbs.companyName;
		buttonOnlineService.gameObject.SetActive(GameCenter.NowBranchSetting.lobbySetting.IsShowingCustomerService);
	}

	public void OpenCustomServiceView()
	{
		GameCenter.OpenCustomerServiceView();
	}

	void Update ()
	{
	}
}
