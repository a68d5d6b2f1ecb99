/*
 * Holds at most one LocalAuthInfo per auth type, keyed by authType, so a later entry replaces an
 * earlier one. Init merges entries from JSON without clearing existing ones. GetString writes them
 * back through the LocalAuthInfoList wrapper in the {"list":[...]} shape, since JsonUtility cannot
 * serialize a Dictionary, so its output can be fed back to Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zalretec;

[Serializable]
public class StorageUserAuth {
	public Dictionary<int, LocalAuthInfo> localAuthInfoList;

	public StorageUserAuth() {
		localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
	}

	public void Init(string json = null) {
		if(json != null) {
			LocalAuthInfoList authList = JsonUtility.FromJson<LocalAuthInfoList>(json);
			if(authList.list.Length > 0) {
				foreach(LocalAuthInfo item in authList.list) {
					this.AddAuthInfo(item);
					UnityEngine.Debug.Log("[LOCALAUTH] Add Local Auth Info : " + (LoginPlatType)item.authType);
				}
			}
		}
	}

	public bool IsHaveAuth(int type) {
		return ((localAuthInfoList != null) && localAuthInfoList.ContainsKey(type));
	}

	public void AddAuthInfo(LocalAuthInfo info) {
		if(localAuthInfoList == null) {
			localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
		}

		if(IsHaveAuth(info.authType)) {
			localAuthInfoList[info.authType] = info;
		} else {
			localAuthInfoList.Add(info.authType, info);
		}
	}

	public LocalAuthInfo GetAuthInfo(int type) {
		if(IsHaveAuth(type)) {
			return localAuthInfoList[type];
		}
		// A miss returns a fresh default LocalAuthInfo rather than null.
		return new LocalAuthInfo();
	}

	public void RemoveAuthInfo(int type) {
		if(IsHaveAuth(type)) {
			localAuthInfoList.Remove(type);
		}
	}

	public void RemoveAll() {
		localAuthInfoList = new Dictionary<int, LocalAuthInfo>();
	}

	public string GetString() {
		if(localAuthInfoList == null || localAuthInfoList.Count == 0) {
			// Uses the same JSON shape as a filled list, so Init reads it as an empty list.
			return "{\"list\":[]}";
		}

		List<LocalAuthInfo> authList = new List<LocalAuthInfo>();
		foreach(var item in localAuthInfoList) {
			authList.Add(item.Value);
		}
		LocalAuthInfoList wkInfoList = new LocalAuthInfoList();
		wkInfoList.list = authList.ToArray();

		return JsonUtility.ToJson(wkInfoList);
	}
}
