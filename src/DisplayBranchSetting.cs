/// <summary>
/// Serializable display setting holding one login image id string with an inspector tooltip.
/// </summary>
[System.Serializable]
public struct DisplayBranchSetting
{
    /// <summary>
    /// 登陆图片ID，修改需保证已添加过记录
    /// </summary>
    [UnityEngine.Tooltip("登陆图片ID，修改需保证已添加过记录")]
    public string loginImageId;
}
