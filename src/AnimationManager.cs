using UnityEngine;

/// <summary>
/// Effects of the game scene, reached as GameCenter.ANI. Coins, diamonds, items, PK souls and PK
/// skill items fly from a fish to the desk of a battery (deskTargets, by registIndex); they come
/// from the animation pool and flyObject puts them back when their tween ends. Particles come from
/// the particle pool and UIParticle returns them.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public UIAward uiAward;
	public Transform uiskillpanel;

	public Transform[] deskTargets;
	public Transform coinPrefab;
	public Transform diamondPrefab;
	public Transform itemPrefab;
	public Transform scorePrefab;
	public Transform pkSoulPrefab;
	public Transform pkSkillItemPrefab;
	// By PKSkillInfo.screenEffectType, which starts at 1.
	public Transform[] uiPKSkillEffectPrefabs;
	// By FishSizeType.
	public Transform[] fishDeadParticles;

	public float popHeight = 30f;
	public float flySpeed = 60f;
	public float spacing = 2f;
	public int maxFlyCount = 10;

	void Awake ()
	{
		GameCenter.ANI = this;
	}

	/// <summary>
	/// Shows the won coins over the fish, then one coin for each shot's worth of the desk's gun value
	/// (at least one, at most maxFlyCount) flies to the desk. Every fish drops the same coins, so
	/// fishType does not change the look.
	/// </summary>
	public void ShowCoin (int registIndex, Vector3 pos, int coin, string fishType)
	{
		if (coin <= 0) {
			return;
		}
		flyObject score = spawn (scorePrefab, pos);
		score.GetComponent<tk2dTextMesh> ().text = coin.ToString ();
		score.showScoreTween (pos);

		int gunValue = Mathf.Max (1, GameCenter.UIGAME.batterys [registIndex].userDate.nowGunValue);
		int count = Mathf.Clamp (coin / gunValue, 1, maxFlyCount);
		for (int i = 0; i < count; i++) {
			spawn (coinPrefab, pos + offset (i, count)).showCoinTween (deskTargets [registIndex].position, popHeight, flySpeed, registIndex, 0);
		}
		SoundManager.getInstance ().PlayCoinSound ();
	}

	public void ShowDiamond (int registIndex, Vector3 pos, int diamond)
	{
		int count = Mathf.Min (diamond, maxFlyCount);
		for (int i = 0; i < count; i++) {
			spawn (diamondPrefab, pos + offset (i, count)).showCoinTween (deskTargets [registIndex].position, popHeight, flySpeed, registIndex, 1);
		}
	}

	/// <summary>
	/// Items fly from the fish's drop sign; the main user also gets the item panel of the game scene,
	/// which shows one item at a time.
	/// </summary>
	public void ShowItem (int registIndex, Vector3 pos, IdWithCount[] items, Vector3 dropPos, bool isMainUser)
	{
		for (int i = 0; i < items.Length; i++) {
			spawn (itemPrefab, dropPos + offset (i, items.Length)).showPropTween (deskTargets [registIndex].position, items [i].id);
			if (isMainUser) {
				GameCenter.UIGAME.ShowGetFryEffect (registIndex, items [i].id);
			}
		}
	}

	public void ShowAward (int coin, int extCoin)
	{
		uiAward.showAward (coin, extCoin);
	}

	public void PlayFishDeadParticle (Vector3 pos, string fishType, FishSizeType size)
	{
		Transform effect = GameCenter.GetFromtoPool (SystemPoolType.ParticlePool, fishDeadParticles [(int)size]);
		effect.position = pos;
		effect.GetComponentInChildren<ParticleSystem> ().Play ();
		effect.GetComponentInChildren<UIParticle> ().waitPlayEnd ();
		if (size == FishSizeType.Large) {
			SoundManager.getInstance ().PlayLargeFishDeadSound ();
		}
	}

	/// <summary>
	/// The torpedo's own prefab is the blast; it ends itself (DestroyTime).
	/// </summary>
	public void PlayTorpedoEffect (int registIndex, TorpedoType torpedoType, Vector3 pos)
	{
		Instantiate (GameCenter.GD.GetTorpedoPrefab (torpedoType), pos, Quaternion.identity);
		SoundManager.getInstance ().PlayTorpedoSound ();
	}

	public void ShowPKSoul (int registIndex, Vector3 pos, int hp, bool isHeal)
	{
		spawn (pkSoulPrefab, pos).showPKSoulTween (deskTargets [registIndex].position, popHeight, flySpeed, registIndex, isHeal, hp);
	}

	public void ShowPKSkillItem (int registIndex, Vector3 pos, PKSkillInfo skillInfo, bool isMainUser)
	{
		flyObject item = spawn (pkSkillItemPrefab, pos);
		item.GetComponent<tk2dSprite> ().SetSprite (skillInfo.dropItemAvator);
		item.showPropTween (deskTargets [registIndex].position);
	}

	/// <summary>
	/// The skill effect crosses the UI skill panel from the caster's battery to each victim's, in
	/// the panel's own space; it comes from and goes back to the UI pool.
	/// </summary>
	public void ShowUIPKSkillEffect (int registIndex, int[] targetIndexes, PKSkillInfo skillInfo)
	{
		foreach (int target in targetIndexes) {
			Transform effect = GameCenter.GetFromtoPool (SystemPoolType.UIPool, uiPKSkillEffectPrefabs [skillInfo.screenEffectType - 1]);
			effect.parent = uiskillpanel;
			effect.localPosition = uiPosition (registIndex);
			effect.GetComponent<flyObject> ().showUIPKSkillTween (uiPosition (target), popHeight, flySpeed, target);
		}
	}

	flyObject spawn (Transform prefab, Vector3 pos)
	{
		Transform fly = GameCenter.GetFromtoPool (SystemPoolType.AnimationPool, prefab);
		fly.position = pos;
		return fly.GetComponent<flyObject> ();
	}

	// Spreads count objects in a row centred on their start.
	Vector3 offset (int i, int count)
	{
		return new Vector3 ((i - (count - 1) / 2f) * spacing, 0, 0);
	}

	Vector3 uiPosition (int registIndex)
	{
		return uiskillpanel.InverseTransformPoint (GameCenter.UIGAME.batterys [registIndex].transform.position);
	}
}
