using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Sends item-exchange requests (availability check, exchange, the player's exchange records and
/// the shop list) and hands each reply to the callback stored by the matching request method. One
/// isOnPostCall flag stands for all of them: each server request sets it with a timestamp, and
/// onMessage drops any reply that arrives while it is clear. Update clears the flag after
/// postCallTimeout seconds and runs the callback set through onSetTimeoutAction. The record and
/// shop lists are cached, so a request within queryListProtectLenth seconds of the last list reply
/// is answered from local data without a server call.
/// </summary>
public class PostOfficeClientForItemExchange : PostOfficeClient
{
    /// <summary>
    /// 保护间隔
    /// </summary>
    private int queryListProtectLenth = 300;
    /// <summary>
    /// Seconds Update waits for a reply before giving up. A reply that comes later finds
    /// isOnPostCall clear and is dropped by onMessage.
    /// </summary>
    private int postCallTimeout = 20;

    private PostOffice POST;
    /// <summary>
    /// 本次请求单个条目的道具ID，主要为了对返回的结果进行验证，防止错乱
    /// </summary>
    public string nowQueryItemId;
    /// <summary>
    /// 本次请求道具物品信息的道具ID，主要为了对返回的结果进行验证，防止错乱
    /// </summary>
    public string nowExchangeItemId;
    /// <summary>
    /// 上次查询道具物品清单的时间，用于作为保护作用
    /// </summary>
    private DateTime lastQueryListDate;
    /// <summary>
    /// 上次查询道具列表的时间
    /// </summary>
    private DateTime lastQueryShopList;
    /// <summary>
    /// 客户端SDK中保留的请求结果
    /// </summary>
    public ItemExchangeRecorder[] localRecorderList;
    /// <summary>
    /// 客户端保留的道具商店分类结果
    /// </summary>
    public ItemExchangeShopCategory[] localShopCategoryList;
    /// <summary>
    /// 客户端保留的道具商店条目信息
    /// </summary>
    public ItemExchangeShopItem[] localShopItemList;

    /// <summary>
    /// 兑换信息自动恢复记录
    /// </summary>
    private System.Action<bool, string, int, string> queryCallback;
    /// <summary>
    /// 兑换请求自动恢复
    /// </summary>
    private System.Action<bool, string> exchangeCallback;
    /// <summary>
    /// 列表请求自动恢复记录
    /// </summary>
    private System.Action<ItemExchangeRecorder[]> listCallback;
    /// <summary>
    /// 奖品列表请求自动恢复记录
    /// </summary>
    private System.Action<ItemExchangeShopCategory[]> shopCallback;
    /// <summary>
    /// 请求超时后调用
    /// </summary>
    private System.Action cancelCallback;
    /// <summary>
    /// 上次请求
    /// </summary>
    private DateTime lastCallPost;
    /// <summary>
    /// 当前是否在由忙碌的POST请求
    /// </summary>
    private bool isOnPostCall;

    #region Test

    /// <summary>
    /// Inspector test hooks: Update clears each flag it finds set and runs the matching request
    /// with a logging callback, using testItemId where an item is needed.
    /// </summary>
    public string testItemId;

    public bool testActionCancel;

    public bool testActionQuery;

    public bool testActionExchange;

    public bool testActionList;

    public bool testActionShopList;

    #endregion

    // Use this for initialization
    void Start()
    {
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("item_exchange", this);
        POST.RegistPostOfficeClient("check_exchange_item", this);
        POST.RegistPostOfficeClient("my_exchange_list", this);
        POST.RegistPostOfficeClient("exchange_list", this);
        // Both dates start queryListProtectLenth seconds in the past, so the first list request
        // finds 300 >= 300 and goes to the server.
        lastQueryListDate = DateTime.Now.AddSeconds(-queryListProtectLenth);
        lastQueryShopList = DateTime.Now.AddSeconds(-queryListProtectLenth);
    }

    // Update is called once per frame
    void Update()
    {
        // One pending flag covers every request type, and the timeout is measured from the latest
        // request's lastCallPost.
        if (isOnPostCall)
        {
            if (DateTime.Now.Subtract(lastCallPost).TotalSeconds >= postCallTimeout)
            {
                if (cancelCallback != null)
                {
                    cancelCallback();
                }
                isOnPostCall = false;
            }
        }

        if (testActionQuery)
        {
            testActionQuery = false;
            onItemExchangeQuery(testItemId, (bool result, string itemName, int cost, string desc) =>
            {
                Debug.Log("使用" + cost + "奖券兑换" + itemName + " 是否可以： " + result + "   原因：" + desc);
            });
        }

        if (testActionExchange)
        {
            testActionExchange = false;
            onItemExchange(testItemId, "testUser", "13000000000",
                (bool result, string desc) =>
                {
                    Debug.Log("奖券" + testItemId + " 结果： " + result);
                });
        }

        if (testActionList)
        {
            testActionList = false;
            onItemExchangeList((ItemExchangeRecorder[] list) =>
            {
                Debug.Log("兑换记录长度：" + list.Length);
            });
        }

        if (testActionCancel)
        {
            testActionCancel = false;
            onSetTimeoutAction(() =>
            {
                Debug.Log("Actio Canceled!");
            });
        }


        if (testActionShopList)
        {
            testActionShopList = false;
            onItemExchangeShopList((ItemExchangeShopCategory[] list) =>
            {
                Debug.Log("Get Category count : " + list.Length);
            });
        }
    }

    private void onMessageItemExchangeQuery(Hashtable msg)
    {
        // A missing status reads as 1, so the item counts as unavailable; int.Parse throws if the
        // value is not a number.
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        bool isAvailabel = status == 0;
        string itemName = getHashtableValue(msg, "name", "兑换商品");
        int needCount = int.Parse(getHashtableValue(msg, "need_num", "0"));
        string desc = getHashtableValue(msg, "desc", null);
        if (queryCallback != null)
        {
            queryCallback(isAvailabel, itemName, needCount, desc);
        }
    }

    private void onMessageItemExchange(Hashtable msg)
    {
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        bool isSuccess = status == 0;
        string desc = getHashtableValue(msg, "desc", null);
        if (exchangeCallback != null)
        {
            exchangeCallback(isSuccess, desc);
        }
        // After a successful exchange, the record-list date is pushed back by the protection
        // length, so the next onItemExchangeList call fetches fresh records instead of using the
        // cache.
        if (isSuccess)
        {
            lastQueryListDate = DateTime.Now.AddSeconds(-queryListProtectLenth);
        }
    }

    private void onMessageItemExchangeList(Hashtable msg)
    {
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            string jsonText = getHashtableValue(msg, "my_exchange_list", "[]");
            // Wrapped as an object field because JsonUtility cannot parse a top-level array.
            jsonText = "{\"list\":" + jsonText + "}";
            ItemExchangeRecorderList listObj = JsonUtility.FromJson<ItemExchangeRecorderList>(jsonText);
            localRecorderList = listObj.list;
        }
        else
        {
            // A non-zero status leaves an empty array rather than null, so the callback and later
            // cache hits can read Length.
            localRecorderList = new ItemExchangeRecorder[0];
        }
        if (listCallback != null)
        {
            listCallback(localRecorderList);
        }
        // The cache window starts here whatever the status. This is the only place the date moves
        // to now, so the cached branch of onItemExchangeList always has localRecorderList from a
        // reply.
        lastQueryListDate = DateTime.Now;
    }

    private void onMessageItemExchangeShopList(Hashtable msg)
    {
        // There is no status check here; a missing list parses as an empty array.
        string jsonText = getHashtableValue(msg, "exchange_list", "[]");
        jsonText = "{\"list\":" + jsonText + "}";
        ItemExchangeShopItemList obj = JsonUtility.FromJson<ItemExchangeShopItemList>(jsonText);
        // An absent default category becomes the empty string, which then matches only a category
        // whose name is empty.
        string defaultCategory = getHashtableValue(msg, "default_category", string.Empty);
        localShopItemList = obj.list;
        localShopCategoryList = makeCategory(localShopItemList, defaultCategory);
        if (shopCallback != null)
        {
            shopCallback(localShopCategoryList);
        }
        // This is the only place the shop date moves to now, so the cached branch of
        // onItemExchangeShopList always reads categories built from a shop reply.
        lastQueryShopList = DateTime.Now;
    }

    /// <summary>
    /// Groups shop items by their category string, one ItemExchangeShopCategory each, then sorts so
    /// the category named defaultCategory comes first. For example, items in categories B, A, B
    /// with default A give A with one item, then B with two. A null or empty list gives an empty
    /// array.
    /// </summary>
    private ItemExchangeShopCategory[] makeCategory(ItemExchangeShopItem[] list, string defaultCategory)
    {
        if (list == null || list.Length == 0)
        {
            return new ItemExchangeShopCategory[0];
        }
        Dictionary<string, List<ItemExchangeShopItem>> tempDict = new Dictionary<string, List<ItemExchangeShopItem>>();
        foreach (var item in list)
        {
            if (tempDict.ContainsKey(item.category))
            {
                tempDict[item.category].Add(item);
            }
            else
            {
                tempDict.Add(item.category, new List<ItemExchangeShopItem>() { item });
            }
        }
        List<ItemExchangeShopCategory> resultList = new List<ItemExchangeShopCategory>();
        foreach (var item in tempDict)
        {
            ItemExchangeShopCategory tempCategory = new ItemExchangeShopCategory();
            tempCategory.categoryName = item.Key;
            tempCategory.itemList = item.Value.ToArray();
            resultList.Add(tempCategory);
        }
        // The comparer only ranks the default category ahead and returns 0 for any other pair, and
        // List.Sort is not stable, so the remaining categories have no promised order.
        resultList.Sort((ItemExchangeShopCategory a, ItemExchangeShopCategory b) =>
        {
            if (a.categoryName == defaultCategory)
            {
                return -1;
            }
            else if (b.categoryName == defaultCategory)
            {
                return 1;
            }
            return 0;
        });
        return resultList.ToArray();
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        // A reply with no pending request is dropped. Because the flag is shared, any accepted
        // reply clears the wait for whichever request set it.
        if (isOnPostCall)
        {
            isOnPostCall = false;
        }
        else
        {
            return;
        }

        switch (typeId)
        {
            case "check_exchange_item":
                onMessageItemExchangeQuery(msg);
                break;
            case "item_exchange":
                // 兑换
                onMessageItemExchange(msg);
                break;
            case "my_exchange_list":
                // 我的兑换记录
                onMessageItemExchangeList(msg);
                break;
            case "exchange_list":
                // 兑换商店列表
                onMessageItemExchangeShopList(msg);
                break;
        }
    }

    /// <summary>
    /// 设置当前等待的POST请求超时后调用的回调。
    /// 使用时在调用onItemExchangeQuery之类的请求之前先调用：onSetTimeoutAction
    /// </summary>
    /// <param name="callback"></param>
    public void onSetTimeoutAction(Action callback)
    {
        // The callback stays set for later requests until replaced; Update runs it once for each
        // wait that times out.
        cancelCallback = callback;
    }

    /// <summary>
    /// 查询是否可以兑换
    /// </summary>
    /// <param name="itemId">物品校验码</param>
    /// <param name="callback">回调参数：兑换是否可用 ： itemName： 物品名称 ： cost 消息奖券				desc： 无法兑换的原因</param>
    public void onItemExchangeQuery(string itemId, Action<bool, string, int, string> callback)
    {
        // The callback is stored after MsgOut, and the reply handler uses whichever queryCallback
        // is current when the reply arrives.
        isOnPostCall = true;
        lastCallPost = DateTime.Now;
        nowQueryItemId = itemId;
        POST.MsgOut(NetMessageType.ItemExchangeQuery, itemId);
        queryCallback = callback;
    }

    /// <summary>
    /// 请求兑换
    /// </summary>
    /// <param name="itemId">请求兑换道具的ID</param>
    /// <param name="name">收件人姓名</param>
    /// <param name="telnum">收件人手机号码</param>
    /// <param name="callback">兑换后的回调参数：兑换是否成功，bool值 ： desc 兑换失败时的失败原因，兑换成功的附加信息</param>
    public void onItemExchange(string itemId, string name, string telnum, Action<bool, string> callback)
    {
        // Sets a wait like every server request, so the exchange reply is accepted and a timeout
        // can fire.
        isOnPostCall = true;
        lastCallPost = DateTime.Now;
        nowExchangeItemId = itemId;
        POST.MsgOut(NetMessageType.ItemExchange, itemId, name, telnum);
        exchangeCallback = callback;
    }

    /// <summary>
    /// 查询兑换记录列表
    /// </summary>
    /// <param name="callback">回调参数</param>
    public void onItemExchangeList(Action<ItemExchangeRecorder[]> callback)
    {
        // isOnPostCall is set only for the server request, since the cached branch expects no
        // reply.
        listCallback = callback;
        if (DateTime.Now.Subtract(lastQueryListDate).TotalSeconds >= queryListProtectLenth) // 每隔五分钟重新获取一次
        {
            isOnPostCall = true;
            lastCallPost = DateTime.Now;
            POST.MsgOut(NetMessageType.ItemExchangeList);
        }
        else
        {
            // Answers synchronously from the records of the last list reply.
            Debug.Log("[PostOfficeClientForItemExchange] User Recorder List User Local Data!");
            if (listCallback != null)
            {
                listCallback(localRecorderList);
            }
        }
    }

    /// <summary>
    /// 从服务器查询或从本地缓存获取兑换分类列表
    /// </summary>
    /// <param name="callback">回调函数</param>
    public void onItemExchangeShopList(Action<ItemExchangeShopCategory[]> callback)
    {
        // The callback is stored first so that both a cache hit and a later server reply go to it.
        shopCallback = callback;
        if (DateTime.Now.Subtract(lastQueryShopList).TotalSeconds >= queryListProtectLenth) // 每隔五分钟重新获取一次
        {
            isOnPostCall = true;
            lastCallPost = DateTime.Now;
            POST.MsgOut(NetMessageType.ItemExchangeShopList);
        }
        else
        {
            // Within the window, the categories built by makeCategory from the last shop reply are
            // returned without a request.
            Debug.Log("[PostOfficeClientForItemExchange] Shop Item List User Local Data!");
            if (shopCallback != null)
            {
                shopCallback(localShopCategoryList);
            }
        }
    }
}
