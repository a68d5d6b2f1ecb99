using System;

/// <summary>
/// Tells its subscribers that the player's info changed; the sender invokes userInfoUpdateEvent.
/// </summary>
public class UserInfoUpdateManager
{
    static UserInfoUpdateManager instance;

    public static UserInfoUpdateManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UserInfoUpdateManager();
        }
        return instance;
    }

    public Action<object> userInfoUpdateEvent;
}
