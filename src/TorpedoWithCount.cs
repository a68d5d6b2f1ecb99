/*
 * Pairs a TorpedoType with a count in one serializable struct.
 */
using System;

//通过鱼雷获取数量
[Serializable]
public struct TorpedoWithCount
{
    public TorpedoType type;
    public int count;


    public TorpedoWithCount(TorpedoType _type, int _count)
    {
        type = _type;
        count = _count;
    }
}
