/*
 * Drives one skill button: SetState switches its sprite, tint, collider, lock overlay and cooldown
 * overlay, and a click reaches the callback registered through OnInit only when the lock overlay
 * is hidden and the status is Enabled or OnSelected. Cost and count labels come from the
 * GameSetting asset loaded in Awake, whose per-skill entries are fetched once and cached. A
 * cooldown runs as a coroutine that drains the overlay's fill, and setCoolDownEnable cancels it by
 * stopping every coroutine on this component.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PKUISkill : MonoBehaviour
{
    public SkillType skilltype;

    public SkillStatus status;

    //支持冷却的技能类型
    public bool supportCooldown;

    event PKSkillOnClick _SkillOnClick;
    public string[] paramsList;//用于传递必要的参数

    public GameObject lockHolder;
    public UISprite skillSp;
    public GameObject countHolder;
    public UILabel countLabel;
    public GameObject costHolder;
    public UILabel costLabel;
    public UISprite coolDown;

    BoxCollider skillCollider;
    int buyValue;

    SkillSettingInfo SkillAutoSetting;
    SkillSettingInfo SkillLockSetting;
    SkillSettingInfo SkillRageSetting;
    GameSetting GS;
    void Awake()
    {
        skillCollider = GetComponent<BoxCollider>();
        GS = Resources.Load("Database/GameSetting") as GameSetting;
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = onSkillClick;
        // A negative configured cost hides both cost and count; otherwise the cost is printed.
        // Types other than Lock, Auto and Rage get a cost of 0.
        buyValue = getSkillBuyValue (skilltype);
        if (buyValue < 0) {
            if (costHolder != null) {
                costHolder.SetActive (false);
            }
            if (countLabel != null) {
                countHolder.SetActive (false);
                countLabel.text = string.Empty;
            }
        } else {
            if (costLabel != null) {
                costLabel.text = buyValue.ToString ();
            }
        }
    }

    void Update()
    {
    }

    public void OnInit(PKSkillOnClick skillonclick)
    {
        _SkillOnClick = skillonclick;

    }

    /// <summary>
    /// Stores s as the new status at the end, except on the early returns: a non-reset Enabled call
    /// while cooling down or selected, and any Disabled call on a Mutiple button.
    /// </summary>
    public void SetState(SkillStatus s, bool needReset, params object[] list)
    {
        switch (s) {
        case SkillStatus.Locked:
            lockHolder.SetActive(true);
            
            break;
        case SkillStatus.Enabled:
            if (!needReset) {
                if (coolDown.gameObject.activeSelf || status == SkillStatus.OnSelected) {
                    return;
                }
            }
            lockHolder.SetActive(false);
            if (skilltype == SkillType.Lock || skilltype == SkillType.Auto || skilltype == SkillType.Rage) {
                // Replaces every 2 in the sprite name with 1; OnSelected does the reverse, so the
                // two sprite names must differ only in those characters.
                skillSp.spriteName = skillSp.spriteName.Replace("2", "1");
                if (supportCooldown) {
                    setCoolDownEnable();
                }
            }
            if (skilltype == SkillType.Mutiple) {
                skillSp.spriteName = "torpedo";
            }
            setEnable(true);
            skillSp.MakePixelPerfect();
            break;
        case SkillStatus.Disabled:
            // A Mutiple button is never greyed out: it falls back to Enabled with the plain
            // torpedo sprite unless it is selected.
            if (skilltype == SkillType.Mutiple) {
                if (status != SkillStatus.OnSelected) {
                    status = SkillStatus.Enabled;
                    skillSp.spriteName = "torpedo";
                    skillSp.MakePixelPerfect();
                }
                return;
            }
            setEnable(false);
            break;
        case SkillStatus.OnSelected:
            if (skilltype == SkillType.Lock || skilltype == SkillType.Auto||skilltype == SkillType.Rage) {
                skillSp.spriteName = skillSp.spriteName.Replace("1", "2");
            } else if (skilltype == SkillType.Mutiple) {
                skillSp.spriteName = list[0] as string;
            }
            skillSp.MakePixelPerfect();
            break;
        case SkillStatus.OnCooldown:
            if (supportCooldown) {
                coolDown.gameObject.SetActive(true);
                // list[0] must be a boxed float or the cast throws; the status stays OnCooldown
                // after the timer ends until SetState is called again.
                StartCoroutine(waitSkillUseOver((float)list[0]));
            }
            break;
        }
        status = s;
    }

    void onSkillClick(GameObject go)
    {
        if (lockHolder.activeSelf) {
            return;
        }
        if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected) {
            switch (skilltype) {
            case SkillType.Torpedo:
                // paramsList[0] must hold an integer string, since int.Parse throws otherwise.
                _SkillOnClick(skilltype, status, skillSp.spriteName, (TorpedoType)int.Parse(paramsList[0]));
                break;
            default:
                _SkillOnClick(skilltype, status);
                break;
            }
        }
            
    }

    public void OnSetCount(int count)
    {
        // Shows the count when above zero and the cost otherwise; torpedo buttons also print 0 and
        // become unclickable at zero.
        if (countLabel != null && buyValue >= 0) {
            countHolder.SetActive (count > 0);
            if (costHolder != null) {
                costHolder.SetActive(count > 0 ? false : true);
            }
            if (skilltype == SkillType.Torpedo) {
                countLabel.text = count.ToString ();
                setEnable (count > 0);
            } else {
                countLabel.text = count > 0 ? count.ToString () : string.Empty;
            }
        }
    }

    void setCoolDownEnable()
    {
        coolDown.gameObject.SetActive(false);
        // Stops every coroutine on this component, not only the cooldown timer, before resetting
        // the overlay to full.
        StopAllCoroutines();
        coolDown.fillAmount = 1;
    }

    //技能使用后的计时过程
    IEnumerator waitSkillUseOver(float duration)
    {
        // Fill is remaining over duration, e.g. a 5 s cooldown after 2 s gives 0.6; a duration of
        // 0 or less skips the loop and hides the overlay at once.
        float time = duration;
        float tempTime = time;
        while (tempTime > 0) {
            coolDown.fillAmount = tempTime / time;
            yield return null;
            tempTime -= Time.deltaTime;
        }
        coolDown.gameObject.SetActive(false);
    }

    void setEnable(bool enabled)
    {
        if (enabled) {
            skillCollider.enabled = true;
            skillSp.color = Color.white;
        } else {
            skillCollider.enabled = false;
            skillSp.color = Color.black;
        }
    }

    int getSkillBuyValue(SkillType type)
    {
        string skillId = string.Empty;
        switch (type) {
        case SkillType.Lock:
            skillId = "TOOLSLOCK";
            break;
        case SkillType.Auto:
            skillId = "TOOLSAUTO";
            break;
        case SkillType.Rage:
            skillId = "TOOLSRAGE";
            break;
        }
        SkillSettingInfo si = GetSkillInfo (skillId);
        return si == null ? 0 : si.cost;
    }

    /// <summary>
    /// Caches each of the three settings on first lookup; a null lookup is not cached and is
    /// repeated on the next call, and any other id returns null.
    /// </summary>
    public SkillSettingInfo GetSkillInfo(string skillId)
    {
        SkillSettingInfo si = null;
        switch (skillId) {
        case "TOOLSLOCK":
            if (SkillLockSetting == null) {
                SkillLockSetting = GS.GetSkillInfo (skillId);
            }
            si = SkillLockSetting;
            break;
        case "TOOLSAUTO":
            if (SkillAutoSetting == null) {
                SkillAutoSetting = GS.GetSkillInfo (skillId);
            }
            si = SkillAutoSetting;
            break;
        case "TOOLSRAGE":
            if (SkillRageSetting == null) {
                SkillRageSetting = GS.GetSkillInfo (skillId);
            }
            si = SkillRageSetting;
            break;
        }
        return si;
    }
}
