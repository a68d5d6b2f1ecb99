/*
 * A serializable pair of a SceneDetailType and a count, both set by the constructor.
 */
using System;

    [Serializable]
    public struct SceneDetailTypeWithCount
    {
        public SceneDetailType type;
        public int count;

        public SceneDetailTypeWithCount(SceneDetailType _type, int _count)
        {
            type = _type;
            count = _count ;
        }
    }
