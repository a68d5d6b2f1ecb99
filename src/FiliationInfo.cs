/// <summary>
/// Serializable variant profile: a FiliationIdentifier with game and default ids, four login and
/// layout flags, a LobbyBranchSetting and a ForkInfo.
/// </summary>
[System.Serializable]
public struct FiliationInfo
{
    public string id;
    public FiliationIdentifier type;
    public string gameId;
    public string defaultMid;
    public bool isNeedCancleWeChatAuth;
    public bool isNeedCancelQQAuth;
    public bool isAutoGuestLogin;
    public bool isUsingLobbyLayout;
    public LobbyBranchSetting lobbySetting;
    public ForkInfo forkInfo;
}
