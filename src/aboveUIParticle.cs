/*
 * Raises a pooled particle effect's render queue so it draws above the UI, and returns it to the
 * pool after it finishes.
 */
using UnityEngine;
using System.Collections;

public class aboveUIParticle : MonoBehaviour {

	void Start () {
		// Only this object and its direct children change, and sharedMaterial edits reach every
		// renderer sharing those materials.
		if(gameObject.GetComponent<Renderer>() != null)
			gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
		for(int i = 0;i < transform.childCount; i ++)
			if(transform.GetChild(i).GetComponent<Renderer>() != null)
				transform.GetChild(i).GetComponent<Renderer>().sharedMaterial.renderQueue = 3500;
	}
	
	void Update () {
	
	}

	public void waitPlayEnd(float time){
		StartCoroutine(wait(time));
	}

	IEnumerator wait(float time){
		yield return new WaitForSeconds (time);
		while(GetComponent<ParticleSystem> ().isPlaying){
			yield return null;
		}
		GameCenter.PutIntoPool(SystemPoolType.ParticlePool, transform);
	}
}
