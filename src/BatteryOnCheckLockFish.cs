/// <summary>
/// Delegate that looks up a FishControl by registered index, returning a bool and outputting the
/// fish.
/// </summary>
public delegate bool BatteryOnCheckLockFish(int registedIndex, out FishControl fish);
