/*
 * Shows a player's attribute level and fills one label per passivity entry, hiding the labels that
 * have no entry.
 */
using UnityEngine;

public class UIAttribute : MonoBehaviour {

	public GameObject holder;
	public UILabel attributeLvLabel;
	public UILabel[] attributes;

	// Use this for initialization
	void Start () 
	{
		
	}


	public void SetAttribute(UserData user)
	{
		int pasTootal = (int)user.passivity_total;
		attributeLvLabel.text = "属性LV"+pasTootal.ToString();

		// Labels past the end of passivityList are hidden, so 2 entries with 4 labels shows two.
		for(int i = 0; i<attributes.Length ; i++)
		{
			if( i< user.passivityList.Length)
			{
				attributes[i].gameObject.SetActive(true);
				attributes[i].text = user.passivityList[i];
			}
			else
			{
				attributes[i].gameObject.SetActive(false);
			}
		}
	}
	public void SetAttributeActive(bool active)
	{
		holder.SetActive(active);
	}
}
