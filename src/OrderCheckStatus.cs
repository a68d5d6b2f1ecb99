/*
 * Serializable order records with a retry counter, plus a wrapper holding an array of them.
 */
using System;

[System.Serializable]
public class OrderCheckStatus
{
	public string	order;
	public string 	iosOrder;
	public int 		retryCount;
	public string	userId;
	public int		amount;
	public int		payType;
}

[System.Serializable]
public class OrderCheckStatusList
{
	public OrderCheckStatus[]	list;
}
