/*
 * Shows the player's gun level and runs an upgrade callback from its button unless the level has
 * been reported as maximal. A BatteryLevelIsMax system message sets IsGunLvFull, and nothing in
 * this class clears it, so from then on clicks show the max-level reminder instead.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void NGUpgrdeWindowUpgrade();

public class NGUpgrdeWindow : MonoBehaviour
{

    public NGUpgrdeWindowUpgrade mCallBackUpgrade;

    public Button buttonUpgrade;

    public Text textGunValue;

    // Use this for initialization

    void Start()
    {
        SystemMessageManager.GetInstance().EventHandler +=
                delegate (object sender, SystemMessageManager.SytemManagerMessageArgs e)
                {
                    switch (e.type)
                    {
                        case SystemMessageType.BatteryLevelIsMax:
                            IsGunLvFull = true;
                            break;
                    }
                };
        Init();
    }

    bool IsGunLvFull;

    void Init()
    {
        InitButtonClick();
        Refresh();
    }

    void InitButtonClick()
    {
        buttonUpgrade.onClick.AddListener(
            () =>
            {
                SoundPlayManager.PlayPanelButton();
                // The panel sound plays on every click, before the full-level check.
                if (IsGunLvFull) {
                    ReminderWindowManager.GetInstance().StartAnimation(SystemMessageType.BatteryLevelIsMax);
                } else {
                    if (mCallBackUpgrade != null) {
                        mCallBackUpgrade();
                    }
                }
            });
    }

    int mNowGunLevel;

    /// <summary>
    /// Refresh reads gunlv from the current user on each call, so the text changes only when
    /// Refresh runs again.
    /// </summary>
    public void Refresh()
    {
        mNowGunLevel = UserManager.GetInstance().myselfUserInfo.gunlv;
        textGunValue.text = mNowGunLevel.ToString();
    }

}
