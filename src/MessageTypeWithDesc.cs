/*
 * Pairs a NetMessageType value with a description string in one serializable struct.
 */
using System;

//消息类型转换为字符串
[Serializable]
public struct MessageTypeWithDesc
{
    public NetMessageType message;
    public string desc;

    public MessageTypeWithDesc(NetMessageType _message, string _desc)
    {
        message = _message;
        desc = _desc;
    }
}
