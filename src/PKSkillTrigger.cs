/*
 * Reacts to torpedo system messages for one skill slot by hiding its cooldown icon. Out-of-limit
 * and burst-up messages also pass the empty-prop path to the skill control, while timeout and
 * release messages clear isSelTorpedo so that a new torpedo can be chosen. The handler is added in
 * Start and removed in OnDestroy.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PKSkillTrigger : MonoBehaviour
{
    public TorpedoType torpedo;

    public PKSkillControl mSkillController;

    public GameObject skillIconCD;

    // Use this for initialization
    void Start()
    {
        Init();
    }
	
    void Init()
    {
        SystemMessageManager.GetInstance().EventHandler += OnSystemMessage;
    }

    void OnDestroy()
    {
        // Removing the same method that Init added stops the manager's event from calling into
        // this destroyed object.
        SystemMessageManager.GetInstance().EventHandler -= OnSystemMessage;
    }

    void OnSystemMessage(object sender, SystemMessageManager.SytemManagerMessageArgs e)
    {
            switch (e.type) {
            case SystemMessageType.TorpedoIsOutOfLimitCount:
            case SystemMessageType.TorpedoIsBurstupOrForbidon:
                {
                    skillIconCD.SetActive(false);
                    mSkillController.OnEmptySkillPropsClick(skillIconCD, SkillType.Unkown);
                }
                break;
            case SystemMessageType.TorpedoTimeOut:
            case SystemMessageType.WEAPON_RELEASED:
                {
                    skillIconCD.SetActive(false);
                    mSkillController.isSelTorpedo = false;
                }
                break;
                case SystemMessageType.WEAPON_FIRE:
                    break;
            }
    }
	
    void UpdateUserSkills()
    {
        UserInfo userInfo = UserManager.GetInstance().myselfUserInfo;
        List<TorpedoInfo> list = userInfo.torpedos;
        List<TorpedoInfo> fitList = list.Where(x => x.Type() == torpedo).ToList();
    }
}
