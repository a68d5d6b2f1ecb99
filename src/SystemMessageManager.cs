using System;

/// <summary>
/// The bus of system messages: a sender invokes EventHandler with the message type and every
/// subscriber reacts to the types it knows.
/// </summary>
public class SystemMessageManager
{
    static SystemMessageManager instance;

    public static SystemMessageManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SystemMessageManager();
        }
        return instance;
    }

    public EventHandler<SytemManagerMessageArgs> EventHandler;

    public class SytemManagerMessageArgs : EventArgs
    {
        public SystemMessageType type;
    }
}

public enum SystemMessageType
{
    BatteryLevelIsMax,
    BatteryGuanValueNotEnough,
    SetBatteryBackdrop,
    TorpedoIsOutOfLimitCount,
    TorpedoIsBurstupOrForbidon,
    TorpedoTimeOut,
    WEAPON_RELEASED,
    WEAPON_FIRE,
}
