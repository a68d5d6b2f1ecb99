/*
 * Per-message-type key/value cache of UnityEngine objects: storeData inserts or overwrites a key,
 * and getData returns null for an absent key.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// 临时缓存NetMessage消息
/// </summary>
public class StorageMessageData {

	public NetMessageType type;
	/// <summary>
	/// Starts false, and nothing here sets it true.
	/// </summary>
	public bool isAtLeastGetOnce;

	public Hashtable storage;

	public StorageMessageData(NetMessageType messageType) {
		this.type = messageType;
		this.isAtLeastGetOnce = false;

		this.storage = new Hashtable();
	}

	public void storeData(string key, Object obj) {
		if(this.storage.ContainsKey(key)) {
			this.storage[key] = obj;
		} else {
			this.storage.Add(key, obj);
		}
	}

	public Object getData(string key) {
		if(this.storage.ContainsKey(key)) {
			return this.storage[key] as Object;
		} else {
			return null;
		}
	}
}
