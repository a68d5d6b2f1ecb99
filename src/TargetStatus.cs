/// <summary>
/// State of one reward tier, as PromoEventStatus.GetTargetStatus gives it: -1 claimed, 0 not
/// reached, 1 claimable.
/// </summary>
public enum TargetStatus
{
    AlreadyGeted = -1,
    NotGetYet = 0,
    CanGet = 1,
}
