/*
 * Shows one IdWithCount through UIItem and remembers it and its row number, so callers can read
 * both back.
 */
using UnityEngine;

public class UIAnnexItem : UIItem
{
	public int nowIndex = 0;
	IdWithCount nowIwc;
	// Use this for initialization
	void Start () 
	{
	
	}

	public void UpdateItem(GameObject go , int index, int realIndex, IdWithCount iwc)
	{
		nowIndex = realIndex;
		nowIwc = iwc;
		UpdateItem(iwc, false);
	}

	public IdWithCount GetMailInfo()
	{
		return nowIwc;
	}
	public int GetRealIndex()
	{
		return nowIndex;
	}
}
