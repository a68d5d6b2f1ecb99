/// <summary>
/// Delegate for changing a gun value up or down; it returns a bool and outputs the new value.
/// </summary>
public delegate bool BatteryOnChangeGunValueDelegate(bool isPlus, out int newGunValue);
