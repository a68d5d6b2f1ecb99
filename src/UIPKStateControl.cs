/*
 * Drives the PK match status panel: the HP bar with a percentage label and a short flash, the
 * energy bar and icon with a pulse, a rising and fading skill icon, the player's own and next fish
 * displays, and the attribute popup. The flash is chained through Invoke, so its pending
 * invocations act as its state. The fish displays are created once and then reused.
 */
using UnityEngine;
using System.Collections;
using GameVariable;

public class UIPKStateControl : MonoBehaviour {
	
	public UIProgressBar hpProgress;
	public UILabel hpProgressLabel;
	public UISprite hpProgressEffect;
	
	public UIProgressBar energyProgress;
	public UISprite energySprite;
	
	public UISprite skillSp;
	
	public Transform selfFishTrans;
	public Transform readyFishTrans;
	
	GameObject selfFishGo;
	GameObject readyFishGo;
	
	public UIAttribute attribute;
	public UserData user;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void doAnimation()
	{
		// A pending waitFinish or waitEndFinish means a flash is already running, so HP changes
		// during its 0.4 s fade in and out do not restart it.
		if(!IsInvoking("waitFinish") && !IsInvoking("waitEndFinish"))
		{
			hpProgressEffect.gameObject.SetActive(true);
			hpProgressEffect.alpha = 0f;
			TweenAlpha.Begin(hpProgressEffect.gameObject,0.2f,1f,0f);
			Invoke("waitFinish", 0.2f);
		}
	}
	
	void waitFinish()
	{
		if(!IsInvoking("waitEndFinish"))
		{
			TweenAlpha.Begin(hpProgressEffect.gameObject,0.2f,0f,0f);
			Invoke("waitEndFinish", 0.2f);
		}
	}
	
	void waitEndFinish()
	{
		hpProgressEffect.gameObject.SetActive(false);
	}
	
	public void SetHPProgress(float p)
	{
		// p is a 0–1 fraction; 0.456 shows as "46%".
		hpProgressLabel.text = (p*100).ToString("f0") + "%";
		hpProgress.value = p;
		
		if(hpProgressEffect != null)
		{
			doAnimation();
		}
	}
	
	public void SetEnergy(float energy)
	{
		// The integer part picks the icon and the fraction fills the bar: energy 2.3 gives icon 2
		// and value 0.3, while reaching the last icon index shows a full bar.
		int index = (int)energy;
		float p = index == (GameCenter.GD.pkEnergyIconList.Length - 1) ? 1f : (energy - index);
		
		energyProgress.value = p;
		
		energySprite.spriteName = GameCenter.GD.pkEnergyIconList[index];
	}
	
	public void OnEnergyChangeEffect()
	{
		StopCoroutine(waitEnergyChangeEnd());
		
		// The scale is reset first so the pulse starts from normal size while growing toward 1.5×;
		// waitEnergyChangeEnd tweens it back after 0.2 s.
		energySprite.transform.localScale = Vector3.one;
		TweenScale.Begin(energySprite.gameObject,0.35f,Vector3.one * 1.5f);
		StartCoroutine(waitEnergyChangeEnd());
	}
	
	IEnumerator waitEnergyChangeEnd()
	{
		yield return new WaitForSeconds(0.2f);
		
		TweenScale.Begin(energySprite.gameObject,0.35f,Vector3.one);
	}
	
	
	
	public void setSelFish(GameObject prefab, string spriteName, int lv)
	{
		// The fish object is instantiated only on the first call and reused afterwards, so the
		// prefab argument matters only once.
		if(selfFishGo == null)
		{
			selfFishGo = GameObject.Instantiate<GameObject>(prefab);
			selfFishGo.transform.parent = selfFishTrans;
			selfFishGo.transform.localScale = Vector3.one;
		}
		
		UIPKSelfFishControl UIsel = selfFishGo.GetComponent<UIPKSelfFishControl>();
		
		UIsel.setDisplay(spriteName, lv);
	}
	
	public void setReadyFish(GameObject prefab, string spriteName, int lv)
	{
		if(readyFishGo == null)
		{
			readyFishGo = GameObject.Instantiate<GameObject>(prefab);
			readyFishGo.transform.parent = readyFishTrans;
			readyFishGo.transform.localScale = Vector3.one;
		}
		
		UIPKSelfFishControl UIsel = readyFishGo.GetComponent<UIPKSelfFishControl>();
		
		UIsel.setDisplay(spriteName, lv);
	}
	
	public void setSelfFishActive(bool active)
	{
		if(selfFishGo != null)
		{
			selfFishGo.SetActive(active);
		}
	}
	
	public void setSelfFishDead()
	{
		if(selfFishGo != null)
		{
			UIPKSelfFishControl UIsel = selfFishGo.GetComponent<UIPKSelfFishControl>();
			
			UIsel.setFishDead();
		}
	}
	
	public void onPKSkillHpChange(string userId, string skillName, int hp)
	{
	
	}
	
	
	
	public void SetUseSkillIcon(string spriteName)
	{
		skillSp.gameObject.SetActive(true);
		skillSp.spriteName = spriteName;
		skillSp.transform.localScale = Vector3.one;
		skillSp.alpha = 1f;
		// Each call restarts the icon at height 170 with full alpha. Over one second it fades out,
		// rises to 270 and grows to double size.
		skillSp.transform.localPosition = new Vector3(0, 170f,0);
		TweenAlpha.Begin(skillSp.gameObject,1f,0f,0f);
		TweenPosition.Begin(skillSp.gameObject, 1f,new Vector3(0, 270f,0));
		TweenScale.Begin(skillSp.gameObject,1f,Vector3.one * 2f);
	}
	
	public void ShowAttribute()
	{
		
		// Any open user card is hidden first. The popup then toggles, reloading the user's
		// attributes only when it opens.
		GetComponent<BatteryControl>().HideUserCard();
		if(!attribute.holder.activeSelf)
		{
			attribute.SetAttribute(user);
			attribute.SetAttributeActive(true);
		}
		else
		{
			HideAttribute();
		}
	}
	
	public void HideAttribute()
	{
		attribute.SetAttributeActive(false);
	}
}
