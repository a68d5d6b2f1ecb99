/*
 * Drives the battle skill bar: it wires each skill and torpedo button to onSkillClicked, and
 * routes clicks to the trigger, cancel and torpedo delegates that OnInit stores. Start caches the
 * buttons by type, hides them and runs showSkill, which shows them one at a time from
 * GameCenter.NowSceneSkillLayout and then fills the counts through skillUpdate. The Set* methods
 * let game logic push button states back, with cooldowns timed from GameCenter.NowFireStatus. In
 * the simplify package, Start leaves the buttons as they are, and most setters and skillUpdate
 * return without doing anything.
 */
using UnityEngine;
using System.Collections;
using System;

public class UISkillManager : MonoBehaviour
{
    public UISkill[] skills;
    public UISkill[] skillTorpedoList;
    public UIGrid skillGrid;
    public GameObject allTorpedo;

    public UISkill skillTriple;

    public GameObject skillTorpedoTip;
    public GameObject[] torpedoTipList;

    /// <summary>
    /// Filled in Start from the skills array by each button's skilltype; a type with no matching
    /// button leaves its field null.
    /// </summary>
    UISkill skillLock;
    UISkill skillAuto;
    UISkill skillMutiple;
    UISkill skillDiamond;
    UISkill skillRage;

    /// <summary>
    /// Set by OnInit; every click path calls these delegates without a null check, so OnInit must
    /// run before the first click.
    /// </summary>
    Func<TorpedoType, bool> _triggerTorpedo;
    Action<SkillType> _triggerSkill;
    Action<SkillType> _cancelSkill;


    /// <summary>
    /// The torpedo level picked last; Level0 is the value used when the torpedo panel closes.
    /// </summary>
    TorpedoType selectTorpedo = TorpedoType.Level0;

    void Start()
    {
        // Registers this manager with GameCenter so other code can reach it.
        GameCenter.RegistUISkillManager(this);

        //导弹的技能button
        foreach (UISkill skill in skillTorpedoList)
        {
            skill.OnInit(onSkillClicked);
        }
        //技能的button
        foreach (UISkill skill in skills)
        {
            skill.OnInit(onSkillClicked);

            switch (skill.skilltype)
            {
                case SkillType.Lock:
                    skillLock = skill;
                    break;
                case SkillType.Auto:
                    skillAuto = skill;
                    break;
                case SkillType.Mutiple:
                    skillMutiple = skill;
                    break;
                case SkillType.Diamond:
                    skillDiamond = skill;
                    break;
                case SkillType.Rage:
                    skillRage = skill;
                    break;
                default:
                    break;
            }


            // Outside the simplify package, every skill button starts hidden so that showSkill can
            // reveal each one with its own pop-in.
            if (!GameCenter.IsSimplifyPackage)
            {
                skill.gameObject.SetActive(false);
            }
        }

        // In the simplify package the buttons keep their scene state: the torpedo panel is not
        // closed, and no staggered reveal or count update runs.
        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }

        closeTorpedo();

        StartCoroutine("showSkill");


    }

    /// <summary>
    /// Reveals the skill buttons with a 0.3 s delay and then 0.1 s between buttons, so the last of
    /// n buttons appears at 0.3 + 0.1n seconds.
    /// </summary>
    IEnumerator showSkill()
    {
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < skills.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);

            // A layout value of -1 hides the button, 0 shows it enabled, and a positive value also
            // starts a cooldown of that many units; for example, 5 gives an enabled button and
            // then OnCooldown with 5f.
            int skillStatus = GameCenter.NowSceneSkillLayout[skills[i].skilltype];
            skills[i].gameObject.SetActive(skillStatus != -1 ? true : false);

            skills[i].SetState(skillStatus >= 0 ? SkillStatus.Enabled : SkillStatus.Disable, false);

            // Each button pops in from a tenth of its size over 0.3 s with an overshooting ease.
            iTween.ScaleFrom(skills[i].gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

            if (skillStatus > 0)
            {
                skills[i].SetState(SkillStatus.OnCooldown, true, (float)(skillStatus));
            }
        }



        // Enabled only after every button's visibility is settled, then the counts are filled in.
        skillGrid.enabled = true;



        skillUpdate();
    }



    void Update()
    {
    }

    /// <summary>
    /// Re-reads the layout entry for one type and refreshes only the Mutiple or Triple button; for
    /// Triple it also hides the button when the value is -1, as showSkill does.
    /// </summary>
    public void SetSkillStatus( SkillType _type )
    {
        UISkill skill = null;

        int skillStatus = GameCenter.NowSceneSkillLayout[_type];

        switch (_type)
        {
            case SkillType.Mutiple:
                skillMutiple.SetState(skillStatus >= 0 ? SkillStatus.Enabled : SkillStatus.Disable, true);
                if (skillStatus > 0)
                {
                    skillMutiple.SetState(SkillStatus.OnCooldown, true, (float)(skillStatus));
                }
                skill = skillMutiple;
                break;

            case SkillType.Triple:
                skillTriple.gameObject.SetActive(skillStatus != -1 ? true : false);
                skillTriple.SetState(skillStatus >= 0 ? SkillStatus.Enabled : SkillStatus.Disable, true);
                if (skillStatus > 0)
                {
                    skillTriple.SetState(SkillStatus.OnCooldown, true, (float)(skillStatus));
                }
                skill = skillTriple;
                break;

            default:
                break;
        }

        // Re-binds the click handler on the refreshed button.
        skill.OnInit(onSkillClicked);

    }

    public void onSkillClicked(UISkill skill, SkillType type, params object[] list)
    {
        // list[0] holds the button's current state, and for torpedo buttons list[2] holds the
        // TorpedoType.
        SkillStatus state = (SkillStatus)list[0];

        switch (type)
        {

            case SkillType.Lock:
                {
                    // Lock, Auto, Diamond and Rage follow one pattern: an Enabled button triggers
                    // the skill, an OnSelected one cancels it, and any other state, such as a
                    // cooldown, does nothing.
                    if (state == SkillStatus.Enabled)
                    {
                        _triggerSkill(SkillType.Lock);
                    }
                    else if (state == SkillStatus.OnSelected)
                    {
                        _cancelSkill(SkillType.Lock);
                    }
                }
                break;

            case SkillType.Auto:
                {
                    if (state == SkillStatus.Enabled)
                    {
                        _triggerSkill(SkillType.Auto);
                    }
                    else if (state == SkillStatus.OnSelected)
                    {
                        _cancelSkill(SkillType.Auto);
                    }
                }
                break;

            case SkillType.Mutiple:
                {
                    if (state == SkillStatus.Enabled)
                    {
                        // The Mutiple button toggles the torpedo panel. While the panel is open,
                        // its collider grows to 5000x3000 so it catches taps far outside the
                        // button. The next tap closes the panel, restores the 146x146 collider and
                        // resets the selection to Level0 through _triggerTorpedo.
                        if (!allTorpedo.activeSelf)
                        {
                            showTorpedo();
                            skill.GetComponent<BoxCollider>().size = new Vector3(5000, 3000, 0);
                        }
                        else
                        {
                            skill.GetComponent<BoxCollider>().size = new Vector3(146, 146, 0);
                            closeTorpedo();
                            hideTorpedoTip();
                            selectTorpedo = TorpedoType.Level0;
                            _triggerTorpedo(selectTorpedo);
                        }
                    }
                }
                break;

            case SkillType.Torpedo:
                {
                    // Only when the trigger accepts the type does the UI highlight it: the clicked
                    // button gets its default sprite name plus "p", and every other button goes
                    // back to Enabled with its default sprite. A rejected type still updates
                    // selectTorpedo and shows the tip.
                    if (_triggerTorpedo((TorpedoType)list[2]))
                    {
                        foreach (UISkill s in skillTorpedoList)
                        {
                            if (s == skill)
                            {
                                s.SetState(SkillStatus.OnSelected, true, s.defaultSpriteName + "p");
                            }
                            else
                            {
                                s.SetState(SkillStatus.Enabled, true, s.defaultSpriteName);
                            }
                        }
                        skillTorpedoTip.SetActive(true);
                        selectTorpedo = (TorpedoType)list[2];
                    }
                    else
                    {
                        skillTorpedoTip.SetActive(true);
                        selectTorpedo = (TorpedoType)list[2];
                    }

                    for (int i = 0; i < torpedoTipList.Length; i++)
                    {
                        // Tip i is shown only when the selected type's numeric value is i + 1; a
                        // type whose value is 3 shows torpedoTipList[2].
                        torpedoTipList[i].SetActive(i + 1 == (int)(selectTorpedo));
                    }
                    // Restarting the timer keeps the tip up for 3 s after the latest torpedo
                    // click, not the first one.
                    if (IsInvoking("hideTorpedoTip"))
                    {
                        CancelInvoke("hideTorpedoTip");
                    }

                    Invoke("hideTorpedoTip", 3f);
                }
                break;

            case SkillType.Diamond:
                {
                    if (state == SkillStatus.Enabled)
                    {
                        _triggerSkill(SkillType.Diamond);
                    }
                    else if (state == SkillStatus.OnSelected)
                    {
                        _cancelSkill(SkillType.Diamond);
                    }
                }
                break;

            case SkillType.Rage:
                {
                    if (state == SkillStatus.Enabled)
                    {
                        _triggerSkill(SkillType.Rage);
                    }
                    else if (state == SkillStatus.OnSelected)
                    {
                        _cancelSkill(SkillType.Rage);
                    }
                }
                break;

            case SkillType.Triple:
                {
                    // The Triple button does not check its state; each click asks GameCenter to
                    // change the battery.
                    GameCenter.onUserChangeBattery();
                }
                break;
            default:
                break;
        }

    }

    void hideTorpedoTip()
    {
        skillTorpedoTip.SetActive(false);
    }

    public void OnInit(Func<TorpedoType, bool> t, Action<SkillType> r, Action<SkillType> c)
    {
        _triggerTorpedo = t;
        _triggerSkill = r;
        _cancelSkill = c;
    }

    /// <summary>
    /// An OnCooldown request takes its length from the current fire status; any other state is
    /// passed through with needReset as given. SetAuto, SetRage and SetDiamond follow the same
    /// pattern.
    /// </summary>
    public void SetLock(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            skillLock.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.lockDuration);
            return;
        }
        skillLock.SetState(ss, needReset);
    }

    public void SetAuto(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            skillAuto.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.autoDuration);
            return;
        }
        skillAuto.SetState(ss, needReset);
    }

    public void SetTorpedo(SkillStatus ss)
    {
        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }
        skillMutiple.SetState(ss, true);
    }

    public void SetRage(SkillStatus ss, bool needReset = true)
    {

        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }

        if (ss == SkillStatus.OnCooldown)
        {
            skillRage.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.rageDuration);
            // The rage sound plays only when rage enters cooldown.
            SoundManager.getInstance().PlayRageSound();
            return;
        }
        skillRage.SetState(ss, needReset);
    }

    public void SetDiamond(SkillStatus ss, bool needReset = true)
    {

        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }

        if (ss == SkillStatus.OnCooldown)
        {
            skillDiamond.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.diamondDuration);
            return;
        }
        skillDiamond.SetState(ss, needReset);
    }

    /// <summary>
    /// Used only in PK scenes outside the simplify package; anywhere else the Triple button is left
    /// untouched.
    /// </summary>
    public void SetTriple(SkillStatus ss)
    {
        if (!GameCenter.IsPKGameScene() || GameCenter.IsSimplifyPackage)
        {
            return;
        }
        skillTriple.SetState(ss, true);
    }

    public void SetTriple(int battery)
    {
        if (!GameCenter.IsPKGameScene() || GameCenter.IsSimplifyPackage)
        {
            return;
        }
        // Battery 0 and 1 each pick a sprite; any other value leaves the current sprite.
        switch (battery)
        {
            case 0:
                skillTriple.skillSp.spriteName = "Buttonone";
                break;

            case 1:
                skillTriple.skillSp.spriteName = "Buttonthree";
                break;
            default:
                break;
        }
    }

    public void OnSkillUpdate()
    {
        skillUpdate();
    }

    void skillUpdate()
    {
        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }

        // GetAllSkillCount fills this array through its out parameter, so the five-slot array
        // created here is replaced by the call.
        TorpedoWithCount[] twcList = new TorpedoWithCount[5];
        SkillWithCount[] swcList = GameCenter.NowUser.GetAllSkillCount(out twcList);

        int torpedoCount = 0;
        for (int i = 0; i < twcList.Length; i++)
        {
            // The Mutiple button shows the total of all torpedo levels except Level0; for example,
            // Level1 = 2 and Level3 = 3 give 5.
            if (twcList[i].type != TorpedoType.Level0)
            {
                torpedoCount += twcList[i].count;
            }
            // Level1 to Level5 map to skillTorpedoList[0] to [4], so the list needs at least five
            // entries.
            switch (twcList[i].type)
            {
                case TorpedoType.Level1:
                    skillTorpedoList[0].OnSetCount(twcList[i].count);
                    break;
                case TorpedoType.Level2:
                    skillTorpedoList[1].OnSetCount(twcList[i].count);
                    break;
                case TorpedoType.Level3:
                    skillTorpedoList[2].OnSetCount(twcList[i].count);
                    break;
                case TorpedoType.Level4:
                    skillTorpedoList[3].OnSetCount(twcList[i].count);
                    break;
                case TorpedoType.Level5:
                    skillTorpedoList[4].OnSetCount(twcList[i].count);
                    break;
                default:
                    break;
            }
        }

        foreach (UISkill skill in skillTorpedoList)
        {
            // Resets each torpedo button to its default sprite, which clears the "p" highlight
            // from a previous selection.
            skill.skillSp.spriteName = skill.defaultSpriteName;
        }

        skillMutiple.OnSetCount(torpedoCount);


        // Only Lock, Auto and Rage take counts from the skill list; Diamond, Mutiple and Triple
        // counts are not shown here.
        for (int i = 0; i < swcList.Length; i++)
        {
            switch (swcList[i].type)
            {
                case SkillType.Lock:
                    skillLock.OnSetCount(swcList[i].count);
                    break;

                case SkillType.Auto:
                    skillAuto.OnSetCount(swcList[i].count);
                    break;

                case SkillType.Rage:
                    skillRage.OnSetCount(swcList[i].count);
                    break;


                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Opening the panel refreshes the counts so that the torpedo buttons show current numbers.
    /// </summary>
    void showTorpedo()
    {
        allTorpedo.SetActive(true);

        skillUpdate();
    }

    void closeTorpedo()
    {
        allTorpedo.SetActive(false);
    }

    public void SetSkillActive(SkillType type, bool active = true)
    {
        switch (type)
        {
            case SkillType.Lock:
                skillLock.gameObject.SetActive(active);
                break;

            case SkillType.Auto:
                skillAuto.gameObject.SetActive(active);
                break;

            case SkillType.Mutiple:
                skillMutiple.gameObject.SetActive(active);

                break;
            case SkillType.Rage:
                skillRage.gameObject.SetActive(active);
                break;
            default:
                break;
        }
        // The grid is enabled after any change in visibility, as showSkill does after the reveal.
        skillGrid.enabled = true;
    }
}
