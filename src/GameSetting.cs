using System;
using UnityEngine;

/// <summary>
/// 游戏设置: screen, bullet, socket and message-protect settings (Resources/Database/GameSetting).
/// SocketMaxRetryCount and BankCoolDownDuration are overwritten at run time from the server lists.
/// </summary>
public class GameSetting : ScriptableObject
{
	public int ScreenWidth;
	public int ScreenHeight;
	public ScreenEdge screenEdge;
	public int BulletIdMaxNumber;
	public int UserMaxBulletCount;
	public string[] TripleBulletIdSuffix;
	public string RobotBulletIdPrefix;
	public string LocalStorageMD5Key;
	/// <summary>
	/// Message key with its protect time in milliseconds; every key that is checked must be listed.
	/// </summary>
	public IdWithCount[] MessageProtectTimeList;
	public int MessageProtectTimeInSecond;
	public int SocketMaxRetryCount;
	public int BankCoolDownDuration;
	public float RaycastDistance;

	/// <summary>
	/// The skill table is GameDatabase.pveSkillInfoes; this finds an entry by its item id, or null.
	/// </summary>
	public SkillSettingInfo GetSkillInfo(string skillId)
	{
		foreach (SkillSettingInfo info in GameCenter.GD.pveSkillInfoes)
		{
			if (info.id == skillId)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// An argument "Key=value" whose Key names a CommandLineArgsKey gives that key and value; any
	/// other argument is UnNamed with the whole argument as value.
	/// </summary>
	public CommandLineArgsKey GetCommandLineArgKey(string arg, out string value)
	{
		value = arg;
		int index = arg.IndexOf('=');
		CommandLineArgsKey key;
		if (index > 0 && Enum.TryParse(arg.Substring(0, index), true, out key))
		{
			value = arg.Substring(index + 1);
			return key;
		}
		return CommandLineArgsKey.UnNamed;
	}
}
