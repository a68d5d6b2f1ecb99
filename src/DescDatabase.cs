/*
 * Unity asset mapping text ids, ErrorDefine values and NetMessageType values to display strings;
 * each lookup scans its list and falls back to the key's own text when no entry matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DescDatabase : UnityEngine.ScriptableObject
{
    public List<IdWithDesc> DisplayText;
    public List<ErrorWithDesc> ErrorText;
    public List<MessageTypeWithDesc> MessageText;

    /// <summary>
    /// When ids repeat, the last match wins. Placeholders 1%, 2% and 3% are then filled from list
    /// in that order, and each later one is checked only if the one before it was present. For
    /// example, "Won 1% of 2%" with ("5","gold") gives "Won 5 of gold". list needs one entry for
    /// each placeholder used.
    /// </summary>
    public string GetText(string id, params string[] list)
    {
        string result = id;
        foreach (IdWithDesc ID in DisplayText)
        {
            if (ID.id == id)
            {
                result = ID.desc;
            }
        }

        if (result.IndexOf("1%") >= 0)
        {
            result = result.Replace("1%", list[0]);
            if (result.IndexOf("2%") >= 0)
            {
                result = result.Replace("2%", list[1]);
                if (result.IndexOf("3%") >= 0)
                {
                    result = result.Replace("3%", list[2]);
                }
            }
        }
        return result;
    }
    public string GetErrorText(ErrorDefine error)
    {
        string result = error.ToString();
        foreach (ErrorWithDesc ID in ErrorText)
        {
            if (ID.error == error)
            {
                result = ID.desc;
            }
        }
        return result;
    }

    public string GetMessageText(NetMessageType message)
    {
        string result = message.ToString();
        foreach (MessageTypeWithDesc ID in MessageText)
        {
            if (ID.message == message)
            {
                result = ID.desc;
            }
        }
        return result;
    }
}
