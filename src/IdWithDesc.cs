/*
 * A serializable pair of an id string and a description string.
 */
using System;

    [Serializable]
    public struct IdWithDesc
    {
        public string id;
        public string desc;

        public IdWithDesc(string _id, string _desc)
        {
            id = _id;
            desc = _desc;
        }
    }
