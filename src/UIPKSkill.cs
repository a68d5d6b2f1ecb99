/*
 * Shows one PK skill button: SetPKSkill fills its icon and shows the holder. A click passes the
 * skill id to GameCenter.onUserCastSkill. When supportCooldown is set, the click also shows a
 * coolDown sprite that drains over one second and then hides.
 */
using UnityEngine;
using System.Collections;

public class UIPKSkill : MonoBehaviour {
	
	public GameObject holder;
	public UISprite skillSp;
	
	public bool supportCooldown;
	public UISprite coolDown;
	
	PKSkillInfo nowInfo;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(skillSp.gameObject).onClick = onUseSkill;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetPKSkill(PKSkillInfo info)
	{
		nowInfo = info;
		holder.SetActive(true);
		setCoolDownEnable();
		skillSp.spriteName = info.iconName;
		skillSp.MakePixelPerfect();
	}
	
	public void HidePKSkill()
	{
		holder.SetActive(false);
	}
	
	void onUseSkill(GameObject go)
	{
		GameCenter.onUserCastSkill(nowInfo.id);
		
		startCoolDowm();
	}

	public void startCoolDowm()
	{
		if(supportCooldown)
		{
			coolDown.gameObject.SetActive(true);
			StartCoroutine(waitSkillUseOver(1f));
		}
	}
	
	/// <summary>
	/// Stopping every coroutine cancels any drain still running before the fill is reset to full
	/// for the new skill.
	/// </summary>
	void setCoolDownEnable()
	{
		StopAllCoroutines();
		coolDown.fillAmount = 1f;
	}
	
	IEnumerator waitSkillUseOver(float duration)
	{
		float time = duration;
		float tempTime = time;
		while(tempTime > 0f)
		{
			// With duration 1, the fill starts at 1 and drops by each frame's delta, so it is
			// about 0.5 after half a second.
			coolDown.fillAmount = tempTime/time;
			yield return null;
			tempTime -= Time.deltaTime;
		}
		
		coolDown.gameObject.SetActive(false);
	}
}
