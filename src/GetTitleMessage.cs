/*
 * A serializable pair of a user name and an item name, both set by the constructor.
 */
using System;

    [Serializable]
    public struct GetTitleMessage
    {
        public string username;
        public string itemname;

        public GetTitleMessage(string _username, string _itemname)
        {
            username = _username;
            itemname = _itemname;
        }
    }
