/*
 * Serializable data holders for user details, authentication results and command-line arguments;
 * only the argument holder has behaviour, growing its string array one entry at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ConnectionUserInfo
{
	public string	userInputName;
	public string	userName;
	public string	userPass;
	public string	userIdCard;
	public string	userPhoneNumber;
	public string	userEmail;
	public string	userPhoneCode;
	public string	userNickName;
	public string	userPuid;
	public string 	userCreatTime;
	public string userPwd;
	public int userTokenType;
}

[System.Serializable]
public class ConnectionAuthInfo
{
	public string 			openId;
	public string			access_token;
	public LoginPlatType	loginType;
	public bool				isSuccess;
}

[System.Serializable]
public class ConnectionCommandLineArgs
{
	public string 			userName;
	public string			userSign;
	public LoginPlatType	logintype;
	public string[] 		otherArgs;
	
	public ConnectionCommandLineArgs()
	{
		otherArgs = new string[0];
	}
	
	/// <summary>
	/// Copies the existing entries into a list, appends arg and replaces otherArgs with a new
	/// array, so each call allocates a fresh array; a null otherArgs is treated as empty.
	/// </summary>
	public void AddArgs(string arg) {
		List<string> newargs = new List<string>();
		if (otherArgs == null) {
			otherArgs = new string[0];
		}
		if (otherArgs.Length > 0) {
			foreach (string orgarg in otherArgs) {
				newargs.Add(orgarg);
			}
		}
		newargs.Add(arg);
		otherArgs = newargs.ToArray();
	}
}
