/*
 * A fry slot with UIItem's behavior and an empty Start.
 */
using UnityEngine;

public class UIFryItem : UIItem
{
	void Start ()
	{
	
	}

}
