/*
 * Holds a left-menu flag plus private orientation and x-position fields.
 */
using UnityEngine;

public class UIMenuScreenControl : MonoBehaviour
{
	public bool isLeftMenu;

	ScreenOrientation orientation;
	float posX;

}
