/// <summary>
/// Serializable build variants numbered from PCOriginal at 0 through XianWanVersion at 14;
/// reordering changes stored values.
/// </summary>
[System.Serializable]
public enum FiliationIdentifier
{
    PCOriginal,
    AndroidOriginal,
    IosOriginal,
    AndroidWIFI,
    IosWIFI,
    IosChuiShi,
    IosHF,
    AndroidGame,
    QQVersion,
    VivoVersion,
    Experience,
    ExperiencePro,
    OppoVersion,
    DDZVersion,
    XianWanVersion,
}
