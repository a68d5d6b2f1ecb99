/*
 * Inventory list entry that shows a title and toggle, and switches on or updates an optional count
 * badge.
 */
using UnityEngine;

public class UIStorageItem : MonoBehaviour
{
    public UIToggle toggle;
    public UILabel titleLabel;
    public GameObject countHolder;
    public UILabel countLabel;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void SetCountActive( bool active )
    {
        countHolder.SetActive(active);
    }

    public void SetCount( string text )
    {
        countLabel.text = text;
    }
}
