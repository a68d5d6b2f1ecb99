/*
 * Pairs a SkillType with a count in one serializable struct.
 */
using System;

//通过技能获得数量
[Serializable]
public struct SkillWithCount
{
    public SkillType type;
    public int count;
    public SkillWithCount(SkillType _type, int _count)
    {
        type = _type;
        count = _count;
    }

}
