/// <summary>
/// Normal is 0, so an unset setting uses the two-level back behaviour.
/// </summary>
[System.Serializable]
public enum ForkOnLobbyEscape 
{
    /// <summary>
    /// 在二级菜单则回到一级菜单，在一级菜单直接提示退出页面
    /// </summary>
    Normal,

    /// <summary>
    /// 在大厅内无效果
    /// </summary>
    DoNothing,

    /// <summary>
    /// 在大厅内调用SDK的点击退出方法
    /// </summary>
    CallSdkQuit
}
