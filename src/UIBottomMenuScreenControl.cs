using UnityEngine;

/// <summary>
/// Holds only a private remembered y position.
/// </summary>
public class UIBottomMenuScreenControl : MonoBehaviour {
	private float poxY; //memorize the y pos
}
