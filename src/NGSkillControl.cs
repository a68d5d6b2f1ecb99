/*
 * Handles the rage bar, the torpedo logo and skill triggers. Start binds each active
 * RageAddBarItem's click and gives the torpedo logo its click handler. A rage bar click maps the
 * controller's position in mRageList to LightingBullet or CrazyBullet, and a torpedo click records
 * the chosen torpedo and asks the torpedo callback whether it is now in use. ExcuteTriggerSkill
 * checks rage state before invoking the skill callback, and each skill that goes through is
 * reported to SkillControlDataModel.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate bool NGSkillControlOnTriggerTorpedoDelegate (TorpedoType type);

public delegate void NGSkillControlOnTriggerSkill (SkillType type);

public class NGSkillControl : MonoBehaviour
{
    public NGSkillControlOnTriggerTorpedoDelegate mNGSkillControlOnTriggerTorpedoCallBack;

    public NGSkillControlOnTriggerSkill mOnTriggerSkillCallBack;

    public GameObject messageRoot;

    public TorpedoLogoDisplayRage torpedoLogoDisplayRage;

    public RageAddBarItems rageAddBarItems;

    public RageRegainBarItem rageRegainBarItem;

    public GameObject effectHolder;

    public List<RageController> mRageList;

    public bool isUsingTorpedo;

    public int torpedoFireCount;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        TransformItems();
        InitRage();
    }

    private void TransformItems()
    {
        // Only items that are active at Start get bound, because includeInactive is false.
        List<RageAddBarItem> rageAddBarList =
        rageAddBarItems.transform.GetComponentsInChildren<RageAddBarItem>(
            false).ToList();
        rageAddBarList.ForEach(
            e =>
            {
                e.mCallBackOnClick = OnRageAddItemClick;
            });
    }


    private void OnRageAddItem(RageController controller)
    {
        ExcuteTriggerSkill(SkillType.MakeCrazy);
    }

    /// <summary>
    /// This array is indexed by a controller's position in mRageList: index 0 maps to
    /// LightingBullet and 1 to CrazyBullet, so only the first two controllers in the list can be
    /// looked up.
    /// </summary>
    SkillType[] barEnables = new SkillType[] {
        SkillType.LightingBullet,
        SkillType.CrazyBullet,
    };

    private void OnRageAddItemEnableClick(RageController controller)
    {
        {
            int index = mRageList.IndexOf(controller);
            SkillType type = barEnables[index];
            RageController rc = mRageList.Find(e => e.type == type);
            rc.StartEnable();
        }
    }

    void OnRageAddItemClick(RageController controller)
    {
        {
            // The clicked controller picks a skill type by its position, and then the controller
            // of that type is found, which may be a different entry; clicking mRageList[1] enables
            // the CrazyBullet controller.
            int index = mRageList.IndexOf(controller);
            SkillType type = barEnables[index];
            RageController rc = mRageList.Find(e => e.type == type);
            // Nothing happens until IsRageV3Ready reports true; on success the bar's back buttons
            // are hidden.
            if (rc.IsRageV3Ready())
            {
                rc.StartEnable();
                ExcuteTriggerSkillSucess(type);
                rageAddBarItems.HiddenAllBackButton();
            }
        }
      
    }

    void InitRage()
    {
        rageRegainBarItem.mOnChangeStatus = OnStautsChanged;
        torpedoLogoDisplayRage.Init(OnTorpedoClick);
    }

    void OnStautsChanged(BetButtonStatus status)
    {
    }

    /// <summary>
    /// A click while rage is active cancels the rage instead of toggling the bar.
    /// </summary>
    public void OnPointerClick()
    {
        if (NGDataModelManager.GetInstance().RageActive) {
            NGDataModelManager.GetInstance().CancleRage();
        } else {
            rageAddBarItems.ShowOrHide();
        }
    }
    
    void OnTorpedoClick(TorpedoInfo info)
    {
        if (isUsingTorpedo) {
            return;
        }

        // The chosen torpedo is stored before the null-callback check, so it stays equipped even
        // when no callback is set.
        UserManager.GetInstance().equipTorpedoInfo = info;

        TorpedoType type = UserManager.GetInstance().equipTorpedoInfo.Type();
        if (mNGSkillControlOnTriggerTorpedoCallBack == null) {
            return;
        }


        {
            UserInfo userInfo = UserManager.GetInstance().myselfUserInfo;
            TorpedoInfo equipTorpedo = userInfo.GetEquipTorpedoAll();

            if (equipTorpedo != null) {
                // When badgeType is at or after the current timestamp the fire count is 0;
                // otherwise it takes the torpedo's limit, so a limit of 3 gives 3.
                if (userInfo.badgeType >= DateTimeExtensions.GetCurTimestamp()) {
                    torpedoFireCount = 0;
                } else {
                    torpedoFireCount = equipTorpedo.limit;
                }
                // The callback's result sets isUsingTorpedo, and while it is true this method
                // returns at once.
                isUsingTorpedo = mNGSkillControlOnTriggerTorpedoCallBack(type);
            }
        }

    }

    public void ExcuteTriggerSkillSucess(SkillType type)
    {
        // Only the three rage skills enable their controller here; every type is then reported to
        // SkillControlDataModel without further checks.
        switch (type) {
            case SkillType.MakeCrazy:
            case SkillType.LightingBullet:
            case SkillType.CrazyBullet:
                RageController rc = mRageList.Find(e => e.type == type);
                rc.StartEnable();
                break;
        }
        SkillControlDataModel.GetInstance().TriggerSkill(type);
    }

    void ExcuteTriggerSkill(SkillType type)
    {
        bool isSuccess = false;
        switch (type) {
        // MakeCrazy also needs the regain bar in the Using state, and it plays the rage animation
        // only after the callback has run.
        case SkillType.MakeCrazy:
            {
                if (NGDataModelManager.GetInstance().RageActive) {
                    break;
                }
                if (NGDataModelManager.GetInstance().isBatteryRageSkillActiving) {
                    break;
                }
                if (rageRegainBarItem.status != BetButtonStatus.Using) {
                    break;
                }
                if (mOnTriggerSkillCallBack != null) {
                    mOnTriggerSkillCallBack(type);
                    isSuccess = true;
                    RageSkillManager.GetInstance().PlayRageAllInAnimation();
                }
            }
            break;
        case SkillType.LightingBullet:
        case SkillType.CrazyBullet:
            {
                if (NGDataModelManager.GetInstance().RageActive) {
                    break;
                }
                if (NGDataModelManager.GetInstance().isBatteryRageSkillActiving) {
                    break;
                }
                if (mOnTriggerSkillCallBack != null) {
                    mOnTriggerSkillCallBack(type);
                    isSuccess = true;
                }
            }
            break;
        default:
            {
                if (mOnTriggerSkillCallBack != null) {
                    mOnTriggerSkillCallBack(type);
                    isSuccess = true;
                }
            }
            break;
        }
        // A skill is reported only when a callback ran; a blocked trigger, or one with no
        // callback, changes nothing.
        if (isSuccess) {
            SkillControlDataModel.GetInstance().TriggerSkill(type);
        }
    }

    private void OnTorpedoClick(GameObject transform)
    {
        // This overload only cancels an active rage.
        if (NGDataModelManager.GetInstance().RageActive) {
            NGDataModelManager.GetInstance().CancleRage();
            return;
        }
    }

    private void DefineBackButton(GameObject go)
    {
        if (go.transform == transform) {
            return;
        }

        HiddenRageBackButton();
    }

    private void HiddenRageBackButton()
    {
    }
}
