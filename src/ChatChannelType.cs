/// <summary>
/// Room is 0, so it is the default channel value.
/// </summary>
public enum ChatChannelType
{
    Room,           // 房间
    World,          // 世界
}
