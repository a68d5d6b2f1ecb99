/*
 * Pairs an id with a count, and GetDesc renders them as, for example, "[id:a1, count:3]".
 */
using System;

//通过ID获取数量
[Serializable]
public struct IdWithCount
{
    public string id;
    public int count;

    public IdWithCount(string _id, int _count)
    {
        id = _id;
        count = _count;
    }
    public string GetDesc()
    {
        return "[id:" + id + ", count:" + count + "]";
    }
}
