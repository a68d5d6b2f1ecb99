/*
 * A serializable record of an id, a description and a count, all set by the constructor.
 */
using System;

    [Serializable]
    public struct IdWithDetail
    {
        public string id;
        public string desc;
        public int count;
        public IdWithDetail(string _id, string _desc, int _count)
        {
            id = _id;
            desc = _desc;
            count = _count;
        }
    }
