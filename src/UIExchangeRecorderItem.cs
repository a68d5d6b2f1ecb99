/*
 * Shows one exchange record row with its time, description and status. For records with status -1,
 * it also offers an alert with the error detail.
 */
using UnityEngine;

public class UIExchangeRecorderItem : MonoBehaviour
{
    public UILabel dateLabel;//简单文字日期列
    public UILabel itemLabel;//简单文字物品名列
    public UILabel statusLabel;//简单文字状态列

    public GameObject buttonDetailInfo;//详情按钮

    

    public int nowIndex;

    private ItemExchangeRecorder nowInfo;

    void Start()
    {

    }

    /// <summary>
    /// Takes the list callback's arguments, but only realIndex and info are used.
    /// </summary>
    public void UpdateItem(GameObject go, int index, int realIndex, ItemExchangeRecorder info)
    {
        nowIndex = realIndex;

        UpdateItem(info);
    }

    public void UpdateItem(ItemExchangeRecorder info)
    {
        nowInfo = info;
        dateLabel.text = info.time;
        itemLabel.text = info.exchange_desc;

        statusLabel.text = info.status_desc;

        // The detail button appears only when status is -1. ShowDetailError then shows that
        // record's error_desc.
        buttonDetailInfo.SetActive(info.status == -1);
    }

    public ItemExchangeRecorder GetItemExchangeRecorder()
    {
        return nowInfo;
    }

    public void ShowDetailError()
    {
        GameCenter.ALERT.CreatWarningBox(nowInfo.error_desc, null, "确认信息");
    }
}
