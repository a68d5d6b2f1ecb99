/*
 * Serializable switches for which login and register options are active.
 */
using System;

[System.Serializable]
public class LoginInterfaceSetting
{
	public bool isActiveGuestLogin;
	public bool isActiveWeixinLogin;
	public bool isActiveNormalRegister;
	public bool isActiveFastRegister;
	public bool isActiveQQLogin;
}
