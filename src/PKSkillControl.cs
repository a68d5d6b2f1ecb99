/*
 * Runs the star skills and torpedo selection. Start binds three buttons, and UpdateButtonStatus
 * shows each only when its flag is 1. A click plays the skill sound and starts a coroutine that
 * checks the matching prop count, then triggers the skill or takes the empty-prop path. Torpedo
 * clicks are gated by isSelTorpedo, which PKSkillTrigger clears when a torpedo times out or is
 * released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public delegate bool PKSkillControlOnTriggerTorpedoDelegate (TorpedoType type);

public delegate void PKSkillControlOnTriggerSkill (SkillType type);

public class PKSkillControl : MonoBehaviour
{
    public PKSkillControlOnTriggerTorpedoDelegate mNGSkillControlOnTriggerTorpedoCallBack;

    public PKSkillControlOnTriggerSkill mOnTriggerSkillCallBack;

    public GameObject messageRoot;

    public PKTorpedoLogoDisplayRage torpedoLogoDisplayRage;

    public Button btnSkillStarLv1;

    public Button btnSkillStarLv3;

    public Button btnSkillStarLv5;

    public AudioClip skillStarClip;

    //选择鱼雷中
    public bool isSelTorpedo = false;

    // 发射的鱼雷数量
    public int torpedoFireCount;

    void Start()
    {
        btnSkillStarLv1.onClick.AddListener(OnSkillStarLv1Click);
        btnSkillStarLv3.onClick.AddListener(OnSkillStarLv3Click);
        btnSkillStarLv5.onClick.AddListener(OnSkillStarLv5Click);
    }

    // 更新技能按钮状态
    public void UpdateButtonStatus(int lv1, int lv3, int lv5)
    {
        // A flag of exactly 1 shows a button and any other value hides it, so (1, 0, 2) leaves
        // only the level-1 button visible.
        btnSkillStarLv1.gameObject.SetActive(lv1 == 1);
        btnSkillStarLv3.gameObject.SetActive(lv3 == 1);
        btnSkillStarLv5.gameObject.SetActive(lv5 == 1);
    }

    public void OnSkillStarLv1Click()
    {
        // Level 1 checks prop 2 for LightingBullet, level 3 checks prop 4 for CrazyBullet and
        // level 5 checks prop 5 for MakeCrazy.
        StartCoroutine(SkillPropCheeck(2, SkillType.LightingBullet, btnSkillStarLv1.gameObject)); // 晶石点亮
        PlayEffectSound();
    }

    public void OnSkillStarLv3Click()
    {
        StartCoroutine(SkillPropCheeck(4, SkillType.CrazyBullet, btnSkillStarLv3.gameObject)); // 疯狂
        PlayEffectSound();
    }

    public void OnSkillStarLv5Click()
    {
        StartCoroutine(SkillPropCheeck(5, SkillType.MakeCrazy, btnSkillStarLv5.gameObject)); // 补充疯狂
        PlayEffectSound();
    }

    IEnumerator SkillPropCheeck(int propId, SkillType type, GameObject go)
    {
        CellChangeMsgData msg = UserItemInfoManager.GetInstance().GetItemDataById(propId);
        if (msg.Count > 0)
        {
            ExcuteTriggerSkill(type);
        }
        else
        {
            // With no prop, the count is read once more after 0.3 seconds before the empty-prop
            // path is taken.
            yield return new WaitForSeconds(0.3f);
            if (UserItemInfoManager.GetInstance().GetItemDataById(propId).Count > 0)
            {
                ExcuteTriggerSkill(type);
            }
            else
            {
                OnEmptySkillPropsClick(go, type);
            }
        }
    }

    public void OnEmptySkillPropsClick(GameObject go, SkillType type)
    {
    }

    public void ExcuteTorpedoClick()
    {
        if (isSelTorpedo)
        {
            return;
        }
        if (mNGSkillControlOnTriggerTorpedoCallBack == null)
        {
            return;
        }
        // This uses the torpedo already stored in equipTorpedoInfo; nothing in this class assigns
        // it.
        TorpedoType type = UserManager.GetInstance().equipTorpedoInfo.Type();
        UserInfo userInfo = UserManager.GetInstance().myselfUserInfo;
        TorpedoInfo equipTorpedo = userInfo.GetEquipTorpedoAll();

        if (equipTorpedo != null)
        {
            // A badgeType at or after the current timestamp gives a fire count of 0; otherwise the
            // count is the equipped torpedo's limit.
            if (userInfo.badgeType >= DateTimeExtensions.GetCurTimestamp())
            {
                torpedoFireCount = 0;
            }
            else
            {
                torpedoFireCount = equipTorpedo.limit;
            }
            isSelTorpedo = mNGSkillControlOnTriggerTorpedoCallBack(type);
        }

    }

    /// <summary>
    /// No rage or state checks happen here: any type goes to the callback and is then reported,
    /// provided a callback is set.
    /// </summary>
    public void ExcuteTriggerSkill(SkillType type)
    {
        bool isSuccess = false;
        if (mOnTriggerSkillCallBack != null)
        {
            mOnTriggerSkillCallBack(type);
            isSuccess = true;
        }

        if (isSuccess)
        {
            SkillControlDataModel.GetInstance().TriggerSkill(type);
        }
    }


    // 技能道具使用音效
    void PlayEffectSound()
    {
        if (SoundBgManager.GetInstance().mSoundBgConfig.SoundEffectOn)
        {
            // This needs an AudioSource on the same GameObject, and the sound plays only while
            // SoundEffectOn is set.
            AudioSource audioSource = GetComponent<AudioSource>();
            audioSource.PlayOneShot(skillStarClip);
        }
    }

}
