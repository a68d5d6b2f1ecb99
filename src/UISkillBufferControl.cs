/*
 * Turns buff effect objects on when a PK skill starts and off when it ends, picking the object by
 * the skill's batteryEffectType index; empty slots are skipped.
 */
using UnityEngine;

public class UISkillBufferControl : MonoBehaviour {

    public GameObject[] buffEffects;
	void Start () {
		
	}
	
	void Update () {
		
	}

    public void onPKSkillStartBuffer(PKSkillInfo skill, float time)
    {
        if (buffEffects[skill.batteryEffectType] != null)
        {
            buffEffects[skill.batteryEffectType].SetActive(true);
        }
    }

    public void onPKSkillEndBuffer(PKSkillInfo skill)
    {
        if (buffEffects[skill.batteryEffectType] != null)
        {
            buffEffects[skill.batteryEffectType].SetActive(false);
        }
    }
}
