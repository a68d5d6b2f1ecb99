/*
 * Delegate types that link battery, fish-lock, skill, robot and result callbacks between
 * components. Several NG and PK delegates have identical signatures but are distinct types, so one
 * method can be assigned to either, yet an instance of one cannot be stored in a variable of the
 * other. The out parameters let a bool result report success while also passing back a new gun
 * value or a locked fish.
 */
using UnityEngine;

public delegate bool NGBatteryOnChangeGunValueDelegate (bool isPlus, out int newGunValue);

public delegate bool NGBatteryOnCheckLockFish (int registedIndex, out FishControl fish);

public delegate void NGFishManagerOnLockFishRemoved (string fishId);

public delegate void NGSkillOnClick (SkillType type, params object[] list);

public delegate void OnResultOver ();

public delegate void OnRobotActionDelegate ();

public delegate void OnRobotActionWithIdDelegate (string id);

public delegate bool PKBatteryOnCheckLockFish (int registedIndex, out FishControl fish);

public delegate void PKFishManagerOnLockFishRemoved (string fishId);

public delegate void PKSkillOnClick (SkillType type, params object[] list);

public delegate void PKUpgrdeWindowUpgrade ();

public delegate void RobotOnActionDelegate ();

public delegate void RobotOnActionDelegateWithId (string id);
