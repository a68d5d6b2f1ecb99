/*
 * Unity component base class whose onMessage is an empty virtual hook and whose value lookups
 * delegate to PostOfficeWorker.
 */
using System.Collections;
using UnityEngine;

public class PostOfficeClient : MonoBehaviour
{
	/// <summary>
	/// 消息回调
	/// </summary>
	public virtual void onMessage (string typeId,Hashtable msg)
	{
	}

	/// <summary>
	/// Passes def through unchanged; it is null unless the caller supplies one.
	/// </summary>
	protected string getHashtableValue (Hashtable msg, string key, string def = null)
	{
		return PostOfficeWorker.getHashtableValue (msg, key, def);
	}

}
