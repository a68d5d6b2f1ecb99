/*
 * Runs the voucher exchange shop: it loads category tabs from the exchange client, pages the
 * selected category's items across a fixed row of shop slots, lists the user's exchange records
 * and collects a phone number for an exchange. showViewType names the view currently drawn, either
 * a category title or "Recorder", so toggle events for that view are ignored; CloseExchangeShop
 * clears it. An exchange goes through these steps: OnItemExchangeQuery, a confirmation alert,
 * OpenExchange for the phone form, OnExchange with a second confirmation, and finally
 * ExchangeResult.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIExchange : MonoBehaviour
{
    public GameObject holder;
    public GameObject recordHolder;
    public GameObject exchangeHolder;
    public UILabel couponLabel;

    public UIGrid buttonGrid;
    public UIExchangeButton[] buttons;

    public UIToggle buttonRecorder;

    public UIInput nameInput;
    public UIInput phoneInput;
    public UIInput phoneInputRepeat;
    public UIButton buttonExchange;
    public UILabel errorLabel;

    public UIExchangeRecorderItem[] items;
    public ExchangeRecordManager manager;
    public UIScrollView scroll;

    public UIExchangeItem[] shopItems;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public string itemId;

    public string showViewType = string.Empty;

    public PostOfficeClientForItemExchange EXCHANGE;

    private ItemExchangeShopItem[] nowShopItems;
    private int nowPage;

    void Start()
    {

    }

    void Update()
    {

    }

    public void CorrectInput()
    {
        // The exchange button needs exactly 11 characters that parse as a long. CheckPhoneNumber
        // compares the repeat field separately.
        buttonExchange.isEnabled = phoneInput.value.Length == 11 && isNumber(phoneInput.value);
    }

    public void CheckPhoneNumber()
    {
        errorLabel.gameObject.SetActive(phoneInput.value != phoneInputRepeat.value);
    }

    private bool isNumber(string text)
    {
        long value;
        if (long.TryParse(text, out value))
        {
            return true;
        }

        return false;
    }

    public void UpdateConpon()
    {
        couponLabel.text = GameCenter.NowUser.voucher.ToString();
    }

    public void OpenExchangeShop()
    {
        GameCenter.onUserNotifyAction(UserTaskAction.OpenItemExchange);
        // The tabs are set up in the callback, once the category list arrives. Buttons beyond the
        // list length are hidden.
        EXCHANGE.onItemExchangeShopList(list =>
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    if (i < list.Length)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].nowCategory = list[i];
                        buttons[i].titleLabel.text = buttons[i].nowCategory.categoryName;
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                }

                buttonGrid.enabled = true;
                holder.SetActive(true);
                UpdateConpon();

                // showDefaultView switches the first tab on one frame later, after the buttons
                // have been activated. It needs at least one category button.
                StartCoroutine(showDefaultView());
            });
    }

    IEnumerator showDefaultView()
    {
        yield return null;
        buttons[0].toggle.value = true;
    }

    public void CloseExchangeShop()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].toggle.Set(false, true);
        }
        buttonRecorder.Set(false, true);
        // Clearing showViewType and all the toggles lets the same tab load again when the shop
        // reopens.
        showViewType = string.Empty;
        recordHolder.SetActive(false);
        exchangeHolder.SetActive(false);

        holder.SetActive(false);
    }

    public void CloseExchangeUserInfoView()
    {
        exchangeHolder.SetActive(false);
    }

    public void ShowExchangeView(UIExchangeButton button)
    {
        // Buttons whose category name is empty show nothing.
        if (button.nowCategory.categoryName == string.Empty)
        {
            return;
        }

        if (button.toggle.value && showViewType != button.titleLabel.text)
        {
            showViewType = button.titleLabel.text;
            UpdateShopItemList(button.nowCategory.itemList);
        }
    }

    public void UpdateShopItemList(ItemExchangeShopItem[] list, int page = 0)
    {
        nowShopItems = list;
        nowPage = page;

        // Slot i shows list item i + page × slot count. For example, with 4 slots and 10 items,
        // page 2 shows items 8 and 9 and hides the last two slots.
        for (int i = 0; i < shopItems.Length; i++)
        {
            if ((i + page * shopItems.Length) < list.Length)
            {
                shopItems[i].gameObject.SetActive(true);
                shopItems[i].UpdateExchangeShopItem(list[i + page * shopItems.Length]);
            }
            else
            {
                shopItems[i].gameObject.SetActive(false);
            }
        }

        // The page count assumes four items per page: 10 items give 2.5, which rounds up to 3, so
        // maxPage is 2. An empty list gives maxPage -1, which hides the right arrow.
        double pageCount = (double)nowShopItems.Length / 4;

        int maxPage = (int)System.Math.Ceiling(pageCount) - 1;

        leftArrow.SetActive(page > 0);
        rightArrow.SetActive(page < maxPage);
    }

    public void clickLeftArrow()
    {
        if (nowPage > 0)
        {
            nowPage--;
            UpdateShopItemList(nowShopItems, nowPage);
        }
    }

    public void clickLRightArrow()
    {
        // Uses the same four-per-page bound as UpdateShopItemList.
        if (nowPage < System.Math.Ceiling((double)nowShopItems.Length / 4) - 1)
        {
            nowPage++;
            UpdateShopItemList(nowShopItems, nowPage);
        }
    }

    public void ShowRecorderView()
    {
        if (buttonRecorder.value && showViewType != "Recorder")
        {
            showViewType = "Recorder";
            // The records are fetched again each time the record tab is switched on from another
            // view.
            EXCHANGE.onItemExchangeList(list =>
            {
                UpdateItems(list);
            });
        }
    }

    public void OpenExchange(string id)
    {
        itemId = id;
        exchangeHolder.SetActive(true);
        // iTween.ScaleFrom animates from one tenth of the size up to the current scale. Setting
        // the scale to one first makes the panel end at full size.
        exchangeHolder.transform.localScale = Vector3.one;
        phoneInput.value = string.Empty;
        phoneInputRepeat.value = string.Empty;
        // The button stays disabled until CorrectInput accepts a new phone number.
        buttonExchange.isEnabled = false;
        iTween.ScaleFrom(exchangeHolder, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void OnExchange()
    {
        GameCenter.ALERT.CreatAlertBox("是否确认该手机号码为：" + phoneInput.value, () =>
        {
            GameCenter.WINDOW.LoadingStart();
            // ExchangeResult ends the loading indicator started here.
            EXCHANGE.onItemExchange(itemId, GameCenter.NowUser.puid, phoneInput.value, ExchangeResult);
        }, "确认信息");
    }

    public void ExchangeResult(bool result, string desc)
    {
        GameCenter.WINDOW.LoadingEnd();
        // The shop closes and the voucher count refreshes whether the exchange succeeded or not.
        CloseExchangeShop();
        UpdateConpon();
        GameCenter.ALERT.CreatWarningBox(desc, null, "确认信息");
    }

    public void UpdateItems(ItemExchangeRecorder[] infos)
    {
        if (infos.Length == 0)
        {
            scroll.gameObject.SetActive(false);
            return;
        }
        else
        {
            scroll.gameObject.SetActive(true);
        }

        manager.SetExchangeRecorder(infos);
        // More than 8 records go through the recycling manager with scrolling. Eight or fewer are
        // laid out directly, with the manager and scrolling turned off.
        if (infos.Length > 8)
        {
            manager.enabled = true;
            scroll.enabled = true;
            manager.RefreshAllChildren(false);
        }
        else
        {
            scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scroll.transform.localPosition = new Vector3(0, -116);
            manager.enabled = false;
            scroll.enabled = false;

            for (int i = 0; i < items.Length; i++)
            {
                // Rows are stacked itemSize apart, and row i gets nowIndex -i.
                items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
                items[i].nowIndex = -i;

                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    ItemExchangeRecorder info = infos[i];

                    items[i].UpdateItem(info);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnItemExchangeQuery(ItemExchangeShopItem item)
    {
        EXCHANGE.onItemExchangeQuery(item.item_id, (result, itemName, cost, desc) =>
            {
                if (result)
                {
                    // The confirmation text is the R_ItemExchangeComfirm template filled with the
                    // cost and item name. Confirming opens the phone form for that item.
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_ItemExchangeComfirm", new string[] { cost.ToString(), itemName }), () => { OpenExchange(item.item_id); }, "确认信息");
                }
                else
                {
                    GameCenter.ALERT.CreatWarningBox(desc, null, "确认信息");
                }
            });
    }
}
