/*
 * Relays clicks from skill buttons to three callbacks supplied through OnInit, and pushes status,
 * cooldown and count changes back to the PKUISkill buttons. OnInit must run first, since the
 * callbacks and uiNewGuide are used without null checks. A torpedo picked from the torpedo panel
 * is remembered, so a later press of the multiple button can fire the same type again. Cooldown
 * lengths and skill counts are read from uiNewGuide.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PKSkillManager : MonoBehaviour
{
    public PKUISkill[] skills;
    public GameObject allTorpedo;
    public PKUISkill skillLock;
    public PKUISkill skillAuto;
    PKUISkill skillMutiple;
    public PKUISkill skillRage;

    private PKSkillControlOnTriggerTorpedoDelegate _triggerTorpedo;
    private PKSkillControlOnTriggerSkill _triggerSkill;
    private PKSkillControlOnTriggerSkill _cancelSkill;
    private PKDemoControl uiNewGuide;

    /// <summary>
    /// Type of the last successful pick from the torpedo panel; it is fired again when the multiple
    /// button is pressed while selected.
    /// </summary>
    private TorpedoType selectTorpedo;

    void Start()
    {
    }

    /// <summary>
    /// Waits 0.3 s, then reveals skills[0..3] one every 0.1 s, each growing from a tenth of its
    /// size over 0.3 s; the array needs at least four entries.
    /// </summary>
    IEnumerator showSkill()//uses coroutines for finely timed changes
    {
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < 4; ++i) {
            yield return new WaitForSeconds(0.1f);
            skills[i].gameObject.SetActive(true);
            iTween.ScaleFrom(skills[i].gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }


    void Update()
    {
    }

    void onSkillClicked(SkillType type, params object[] list)
    {
        // Arguments come in the order PKUISkill.onSkillClick sends them: list[0] is the button
        // status, and for torpedo buttons list[1] is the sprite name and list[2] the TorpedoType.
        SkillStatus skillstate = (SkillStatus)list[0];
        Debug.Log("~~~~onSkillClicked type = " + type + " ,state = " + skillstate);

        switch (type) {
        case SkillType.Lock:
            if (skillstate == SkillStatus.Enabled) {
                _triggerSkill(SkillType.Lock);
            } else if (skillstate == SkillStatus.OnSelected) {
                _cancelSkill(SkillType.Lock);
            }
            break;
        case SkillType.Auto:
            if (skillstate == SkillStatus.Enabled) {
                _triggerSkill(SkillType.Auto);
            } else if (skillstate == SkillStatus.OnSelected) {
                _cancelSkill(SkillType.Auto);
            }
            break;
        // Enabled toggles the torpedo panel; OnSelected puts the button back to the plain torpedo
        // sprite and fires the remembered selectTorpedo.
        case SkillType.Mutiple:
            if (skillstate == SkillStatus.Enabled) {
                if (!allTorpedo.activeSelf) {
                    showTorpedo();
                } else {
                    closeTorpedo();
                }
            }
            if (skillstate == SkillStatus.OnSelected) {
                skillMutiple.SetState(SkillStatus.Enabled, true, "torpedo");
                _triggerTorpedo(selectTorpedo);
            }
            break;
        case SkillType.Torpedo:
            // The torpedo is fired first; only if the callback returns true and the button was
            // Enabled does the multiple button become OnSelected, showing the picked sprite name
            // with p appended (X becomes Xp), and the panel close.
            if (_triggerTorpedo((TorpedoType)list[2])) {
                if (skillstate == SkillStatus.Enabled) {
                    skillMutiple.SetState(SkillStatus.OnSelected, true, list[1] + "p");
                    closeTorpedo();
                    selectTorpedo = (TorpedoType)list[2];
                }
            }
            break;
        case SkillType.Rage:
            if (skillstate == SkillStatus.Enabled) {
                _triggerSkill(SkillType.Rage);
            } else if (skillstate == SkillStatus.OnSelected) {
                _cancelSkill(SkillType.Rage);
            }
            break;
        }
    }

    public void OnInit(PKSkillControlOnTriggerTorpedoDelegate t, PKSkillControlOnTriggerSkill r, PKSkillControlOnTriggerSkill c, PKDemoControl ng)
    {
        _triggerTorpedo = t;
        _triggerSkill = r;
        _cancelSkill = c;
        uiNewGuide = ng;
    }

    /// <summary>
    /// For OnCooldown the lock duration becomes SetState's extra argument, which PKUISkill unboxes
    /// with (float), so it must be a float; needReset false lets PKUISkill skip an Enabled call
    /// while cooling down or selected.
    /// </summary>
    public void SetLock(SkillStatus ss, bool needReset = true)
    {
        if (ss == (SkillStatus.OnCooldown)) {
            Debug.Log("111");
            skillLock.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.lockDuration);
        } else {
            skillLock.SetState(ss, needReset);
        }
    }

    public void SetAuto(SkillStatus ss, bool needReset = true)
    {
        Debug.Log("444~~~SetAuto status = " + ss + " ,bool = " + needReset);
        if (ss == (SkillStatus.OnCooldown)) {
            skillAuto.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.autoDuration);
        } else {
            skillAuto.SetState(ss, needReset);
        }
    }

    public void SetTorpedo(SkillStatus ss)
    {
        // needReset is always true here, so PKUISkill never skips an Enabled call for this button.
        skillMutiple.SetState(ss, true);
    }

    public void SetRage(SkillStatus ss, bool needReset = true)
    {
        if (ss == (SkillStatus.OnCooldown)) {
            skillRage.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.rageDuration);
            // The rage sound plays only when rage enters cooldown.
            SoundManager.getInstance().PlayRageSound();
        } else {
            skillRage.SetState(ss, needReset);
        }
    }

    public void OnTorpedoUpdate()
    {
        if (allTorpedo.activeSelf) {
            torpedoUpdate();
        }
    }

    public void OnSkillUpdate()
    {
        skillUpdate();
    }

    void torpedoUpdate()
    {
    }

    /// <summary>
    /// Fetches every skill's count from the user object and forwards only Lock, Auto and Rage
    /// counts to their buttons; other types are ignored.
    /// </summary>
    void skillUpdate()
    {
        TorpedoWithCount[] torpedocountlist = new TorpedoWithCount[5];
        var skillcountlist = uiNewGuide.user.GetAllSkillCount(out torpedocountlist);

        for (int i = 0; i < skillcountlist.Length; ++i) {
            switch (skillcountlist[i].type) {
            case SkillType.Lock:
                skillLock.OnSetCount(skillcountlist[i].count);
                break;
            case SkillType.Auto:
                skillAuto.OnSetCount(skillcountlist[i].count);
                break;
            case SkillType.Rage:
                skillRage.OnSetCount(skillcountlist[i].count);
                break;
            }
        }
    }

    private void showTorpedo()
    {
        allTorpedo.SetActive(true);
        torpedoUpdate();
    }

    private void closeTorpedo()
    {
        allTorpedo.SetActive(false);

    }
}
