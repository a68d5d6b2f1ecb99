/*
 * Starts each linked Delay effect and waits waitTime seconds. It then polls every frame until the
 * target particle system stops playing, and finally returns this object to the particle pool.
 */
using UnityEngine;
using System.Collections;

public class UIParticle : MonoBehaviour {

	public ParticleSystem target;
	public float delayTime;
	public float waitTime;
	
	public Delay[] delays;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDespawned()
	{
	}
	
	public void waitPlayEnd()
	{
		foreach(Delay d in delays)
		{
			d.EffectStart();
		}
		StartCoroutine(wait());
	}
	
	IEnumerator wait()
	{
		yield return new WaitForSeconds(waitTime);
		
		while(target.isPlaying)
		{
			yield return null;
		}
		
		GameCenter.PutIntoPool(SystemPoolType.ParticlePool, transform);
	}
}
