/// <summary>
/// New-VIP prize kinds sent with NewVipRec (1 to 4), in the order the server lists their marks:
/// mark_day, mark_up, mark_actDay, mark_actHigh.
/// </summary>
public static class PrizeType
{
    public const int Day = 1;
    public const int Up = 2;
    public const int Act = 3;
    public const int ActPro = 4;
}
