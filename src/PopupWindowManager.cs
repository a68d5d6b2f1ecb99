using System;

/// <summary>
/// The popups of the NG/PK controls, handed on to the game's own: the game scene menu, the
/// players' cards, the alert box and the shop.
/// </summary>
public class PopupWindowManager
{
    static PopupWindowManager instance;

    public static PopupWindowManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PopupWindowManager();
        }
        return instance;
    }

    public void HideMainButton()
    {
        if (GameCenter.UIGAME != null)
        {
            GameCenter.UIGAME.CloseMenu();
        }
    }

    /// <summary>
    /// The info buttons are the players' cards; every card is closed.
    /// </summary>
    public void InitInfoButtonType()
    {
        foreach (Battery battery in GameCenter.BatteryAll)
        {
            battery.HideUserCard();
        }
    }

    /// <summary>
    /// Asks whether to unlock the gun value; onOk runs on confirm.
    /// </summary>
    public void OpenWinSetBatteryBackdrop(int value, Action onOk)
    {
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_SetBatteryBackdrop", value.ToString()), onOk, GameCenter.DD.GetText("T_NormalAlert"));
    }

    /// <summary>
    /// Opens the shop's packages to buy the item; false when another window is open, as the shop
    /// then does not open.
    /// </summary>
    public bool OpenWinBuyDCYucaowan()
    {
        bool isOpen = GameCenter.WINDOW.CheckWindowCanOpen();
        GameCenter.WINDOW.OpenShopPackage();
        return isOpen;
    }
}
