/*
 * Animates pooled objects from their position to a target with iTween or NGUI tweens. Completion
 * handlers are named as strings in the iTween hashes and invoked by message, so renaming one needs
 * its string changed too. Each handler returns the object to a pool, first playing the optional
 * end particle and sound.
 */
using UnityEngine;

public class flyObject : MonoBehaviour {
	public Transform endEffect;
	public AudioClip endSoundEffect;
	
	public void showCoinTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex, int type)
	{
		// Timeline, e.g. popHeight 60 gives popDuration 2: scale-in over 4 seconds, rise 60 units
		// for 2, fall back for 2, a 2.5 unit bump at 4 and its drop at 4.15, then the path flight
		// from 4.35.
		float popDuration = popHeight / 30f;
		float pathDist = Vector3.Distance(destPos, transform.position);

		Vector3 offsetDir = Vector3.up;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 2 * popDuration, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + offsetDir * popHeight, "time", popDuration, "easetype", iTween.EaseType.easeOutSine));
		// All tweens are queued at once with targets computed from the position now, so only their
		// delays sequence them.
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position, "time", popDuration, "delay", popDuration, "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + 2.5f * offsetDir, "time", 0.15f, "delay", 2 * popDuration, "easetype", iTween.EaseType.easeOutSine));

		// The curve's middle point starts at the midpoint, moves 70% further toward the target in
		// x, then shifts by 0.7 of the remaining y gap, down when deskIndex is above 1 and up
		// otherwise. Example: from (0,0) to (10,10) with deskIndex 0 gives (8.5,8.5).
		Vector3 helpNode = (transform.position + destPos) / 2f;
		if(type == 0)
		{
			// Only type 0 swaps to its landed sprite at the end of the drop, via popTweenEnd.
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position, "time", 0.15f, "delay", 2 * popDuration + 0.15f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "popTweenEnd"));
			helpNode += .7f * Vector3.right * (destPos.x - helpNode.x);
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position, "time", 0.15f, "delay", 2 * popDuration + 0.15f, "easetype", iTween.EaseType.easeInSine));
			helpNode += .7f * Vector3.right * (destPos.x - helpNode.x);
		}
		float offsetY = Mathf.Abs(destPos.y - helpNode.y);
		helpNode += .7f * Vector3.up * (deskIndex>1?-offsetY:offsetY);
		
		// Flight time uses the straight-line distance, not the curve length.
		iTween.MoveTo(gameObject, iTween.Hash("position", destPos, "time", pathDist / flySpeed, "delay", 2 * popDuration + 0.35f, "path", new Vector3[] { transform.position, helpNode, destPos }, "easetype", iTween.EaseType.easeInSine, "oncomplete", type == 0?"coinTweenEnd":"diamondTweenEnd", "oncompleteparams", deskIndex));
	}

	public void showPKSoulTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex, bool plus, int hp)
	{
		float popDuration = popHeight / 50f;
		float pathDist = Vector3.Distance(destPos, transform.position);

		Vector3 offsetDir = Vector3.up;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 1 * popDuration, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + offsetDir * popHeight, "time", popDuration, "easetype", iTween.EaseType.easeOutSine));

		Vector3 helpNode = (transform.position + destPos) / 2f;
		helpNode += .7f * Vector3.right * (destPos.x - helpNode.x);
		float offsetY = Mathf.Abs(destPos.y - helpNode.y);
		helpNode += .7f * Vector3.up * (deskIndex>1?-offsetY:offsetY);

		// The zero factor makes the flight start 0.35 seconds after the call regardless of
		// popHeight.
		iTween.MoveTo(gameObject, iTween.Hash("position", destPos, "time", pathDist / flySpeed, "delay", 0f * popDuration + 0.35f, "path", new Vector3[] { transform.position, helpNode, destPos }, "easetype", iTween.EaseType.easeInSine, "oncomplete", "soulTweenEnd", "oncompleteparams", plus));
	}

	public void showPKMissileTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex)
	{
		float popDuration = popHeight / 50f;
		float pathDist = Vector3.Distance(destPos, transform.position);
		
		Vector3 offsetDir = Vector3.up;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 1 * popDuration, "easetype", iTween.EaseType.easeInOutSine));
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + offsetDir * popHeight, "time", popDuration, "easetype", iTween.EaseType.easeOutSine));
		
		Vector3 helpNode = (transform.position + destPos) / 2f;
		helpNode += .7f * Vector3.right * (destPos.x - helpNode.x);
		float offsetY = Mathf.Abs(destPos.y - helpNode.y);
		helpNode += .7f * Vector3.up * (deskIndex>1?-offsetY:offsetY);
		
		iTween.MoveTo(gameObject, iTween.Hash("position", destPos, "time", pathDist / flySpeed, "delay", 0f * popDuration + 0.35f, "path", new Vector3[] { transform.position, helpNode, destPos }, "easetype", iTween.EaseType.easeInSine, "oncomplete", "missileTweenEnd"));
	}

	public void showUIPKSkillTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex)
	{
		float popDuration = popHeight / 50f;
		// Works in local space with NGUI TweenPosition; pooling into the UI pool is scheduled 0.1
		// seconds after the tween ends. Example: distance 500 at speed 1000 tweens for 0.5 seconds
		// and pools at 0.6.
		float pathDist = Vector3.Distance(destPos, transform.localPosition);
		
		Vector3 offsetDir = Vector3.up;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 1 * popDuration, "easetype", iTween.EaseType.easeInOutSine));
		TweenPosition.Begin(gameObject, pathDist / flySpeed, destPos);

		Invoke("skillScreenEffectTweenEnd",pathDist / flySpeed+0.1f);
	}
	
	public void showScoreTween(Vector3 destPos)
	{
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.7f, "easetype", iTween.EaseType.easeInOutSine));
		// After a 1.5 second delay, alpha fades from 1 to 0 over 0.7 seconds through fadeUpdate.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.7f,"delay",1.5f, "onupdate", "fadeUpdate", "onupdatetarget", this.gameObject,"oncomplete","fadeEnd"));
	}
	
	public void showPropTween(Vector3 destPos, string id = null)
	{

		// These ids grow threefold and stay that size; others double and then halve back to their
		// start size after one second. All fly to destPos from the one-second mark.
		if(id == "TICKET_PK_ENTRY" || id == "TICKET_PK_FRAG" ||id == "VOUCHER" ||id == "FRY_E"||id == "FRY_F"||id == "FRY_G"){
			iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.one * 3, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
		}
		else {
						iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.one * 2, "time", 0.5f, "easetype", iTween.EaseType.easeInOutSine));
						iTween.ScaleBy (gameObject, iTween.Hash ("amount", Vector3.one / 2, "time", 0.5f, "delay", 1f, "easetype", iTween.EaseType.easeInOutSine));
				}
		iTween.MoveTo(gameObject, iTween.Hash("position", destPos,
		                                      "time", 0.5f, "delay", 1,
		                                      "easetype", iTween.EaseType.easeInSine,
		                                      "oncomplete", "propTweenEnd", "oncompleteparams",id));
	}
	
	private void popTweenEnd()
	{
		transform.GetComponent<tk2dSpriteAnimator>().Stop();
		transform.GetComponent<tk2dSprite>().SetSprite("coin4");

	}
	
	private void coinTweenEnd(int deskIndex)
	{
		putIntoPool();
		// Resets the sprite after pooling so the next spawn starts on coin1.
		transform.GetComponent<tk2dSprite>().SetSprite("coin1");
	}
	
	private void diamondTweenEnd(int deskIndex)
	{
		putIntoPool();
	}	

	private void propTweenEnd(string id)
	{
		putIntoPool();
	}

	private void soulTweenEnd(bool plus)
	{
		putIntoPool();
	}

	private void skillScreenEffectTweenEnd()
	{
		putIntoPool(SystemPoolType.UIPool);
	}

	private void fadeEnd()
	{
		tk2dTextMesh label = this.GetComponent<tk2dTextMesh>();
		// Alpha is restored before pooling so a reused label starts opaque.
		this.GetComponent<tk2dTextMesh>().color = new Color(label.color.r, label.color.g, label.color.b, 1f);
		putIntoPool();
	}

	private void fadeUpdate(float value)
	{
		tk2dTextMesh label = this.GetComponent<tk2dTextMesh>();
		this.GetComponent<tk2dTextMesh>().color = new Color(label.color.r, label.color.g, label.color.b, value);
	}

	void putIntoPool()
	{
		if(endEffect != null)
		{
			playEndEffect();
		}
		GameCenter.PutIntoPool(SystemPoolType.AnimationPool,transform);
	}
	
	void putIntoPool(SystemPoolType type)
	{
		if(endEffect != null)
		{
			playEndEffect();
		}
		GameCenter.PutIntoPool(type,transform);
	}

	void playEndEffect()
	{
		if(endSoundEffect != null)
		{
			NGUITools.PlaySound(endSoundEffect);
		}
		// Needs a pool named ParticlePool and a UIParticle on the effect; the effect is spawned
		// where this object ends.
		Transform effectTrans = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn(endEffect);
		effectTrans.position = transform.position;
		effectTrans.GetComponentInChildren<ParticleSystem>().Play();
		effectTrans.GetComponentInChildren<UIParticle>().waitPlayEnd();
	}
}
