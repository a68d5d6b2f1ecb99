/*
 * Tracks error results per message type: AddMessage registers a pending entry, a later
 * AssignMessage records its error, and GetMessageStatus reports true once, removing the entry on
 * that read.
 */
using System.Collections.Generic;

public class MessageStatus
{
	private Dictionary<NetMessageType, MessageWithErrorCode> MessageStatusList;
	public MessageStatus()
	{
		MessageStatusList = new Dictionary<NetMessageType, MessageWithErrorCode>();
	}
	
	/// <summary>
	/// Any earlier entry for the type is dropped first, so Add never throws on a duplicate key and
	/// the new entry starts unassigned.
	/// </summary>
	public MessageWithErrorCode AddMessage(NetMessageType type)
	{
		DeleteMessage(type);
		MessageWithErrorCode addMessage = new MessageWithErrorCode(type);
		MessageStatusList.Add(type, addMessage);
		return addMessage;
	}
	
	public void AssignMessage(NetMessageType type, ErrorDefine error)
	{
		MessageWithErrorCode message;
		if (MessageStatusList.ContainsKey(type))
		{
			message = MessageStatusList[type];
			
		}
		else
		{
			message = AddMessage(type);
		}
		
		message.assignStatus(error);
	}

	/// <summary>
	/// Returns false while the entry is pending or missing; error stays SUCCESS when missing, but a
	/// pending entry still yields its current stored error.
	/// </summary>
	public bool GetMessageStatus(NetMessageType type, out ErrorDefine error)
	{
		error = ErrorDefine.SUCCESS;
		if (MessageStatusList.ContainsKey(type))
		{
			MessageWithErrorCode message = MessageStatusList[type];
			error = message.messageError;
			if(message.isAssign)
			{
				DeleteMessage(type);
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	public void DeleteMessage(NetMessageType type)
	{
		if(MessageStatusList.ContainsKey(type))
		{
			MessageStatusList.Remove(type);
		}
	}
}

public class MessageWithErrorCode
{
	public NetMessageType messageType;
	public ErrorDefine messageError;

	public bool isAssign;
	public MessageWithErrorCode(NetMessageType type, ErrorDefine error = ErrorDefine.SUCCESS)
	{
		messageType = type;
		messageError = error;
		isAssign = false;
	}

	public void assignStatus(ErrorDefine error)
	{
		messageError = error;
		isAssign = true;
	}
}
