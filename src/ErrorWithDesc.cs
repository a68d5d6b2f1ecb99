/*
 * Pairs an ErrorDefine value with a description string in one serializable struct.
 */
using System;

//反馈的错误类型转换为字符串
[Serializable]
public struct ErrorWithDesc
{
    public ErrorDefine error;
    public string desc;

    public ErrorWithDesc(ErrorDefine _error, string _desc)
    {
        error = _error;
        desc = _desc;
    }
}
