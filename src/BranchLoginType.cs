/// <summary>
/// Serializable login methods numbered from Normal at 0; reordering changes stored values.
/// </summary>
[System.Serializable]
public enum BranchLoginType
{
    Normal,
    Visitor,
    Wechat,
    QQ,
    PhoneCode
}
