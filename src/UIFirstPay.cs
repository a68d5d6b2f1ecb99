/*
 * Shows a fixed cost of 10 on its label at startup.
 */
using UnityEngine;

public class UIFirstPay : MonoBehaviour
{

	public UILabel costLabel;

	void Start ()
	{
		costLabel.text = "10";
	}
	
	void Update ()
	{
		
	}
	
}
