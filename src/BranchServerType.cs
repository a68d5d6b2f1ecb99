/// <summary>
/// Serializable server targets numbered from LocalServer at 0; reordering changes stored values.
/// </summary>
[System.Serializable]
public enum BranchServerType
{
    LocalServer,
    PublicServer,
    LocalTestServer,
    PublicTestServer,
}
