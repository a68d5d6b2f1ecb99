/*
 * EffectStart hides the object, then after delayTime seconds reactivates it and every descendant
 * and plays its ParticleSystem; the extension does the recursive SetActive, parent before
 * children, through the whole transform tree.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
	public float delayTime = 1f;
	// Use this for initialization
	void Start ()
	{
		
	}

	public void EffectStart ()
	{
		gameObject.SetActive (false);
		Invoke ("DelayFunc", delayTime);
	}

	void DelayFunc ()
	{
		gameObject.SetactivateForAllChildren (true);
		GetComponent<ParticleSystem> ().Play ();
	}
}



public static class Extensions
{
	public static void SetactivateForAllChildren (this GameObject go, bool state)
	{
		DeactivateChildren (go, state);
	}

	public static void DeactivateChildren (GameObject go, bool state)
	{
		go.SetActive (state);
		foreach (Transform child in go.transform) {
			DeactivateChildren (child.gameObject, state);
		}
	}
}
