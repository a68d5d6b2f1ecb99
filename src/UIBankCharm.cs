/*
 * Runs the charm-exchange panel inside the bank. It keeps the number of charm points to exchange
 * within 1 and the configured charmLimit, sends the dial request with the second password, and can
 * keep that password DES-encrypted per user in GameCenter.SaveBankSecondPassDic and in local
 * prefs. UIBank fills the panel through UpdateCharmView after each balance query and calls
 * saveBankSecondPass when a dial succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIBankCharm : MonoBehaviour
{
    public GameObject holder;
    public UILabel leftCountLabel;//免费抽奖剩余次数
    public UIInput exchangeCharmInput;//兑换魅力的数量
    public UIInput passInput;//二级密码
    public UILabel coinLabel;//银行金币数量
    public UILabel charmLabel;//当前魅力总量
    public UIButton buttonExchange;//兑换按钮
    public UIButton buttonExchange10;
    public UIButton buttonExchange50;
    public UIButton buttonExchange100;
    public UIToggle toggleSaveBankSecondPass;

    /// <summary>
    /// Charm total from the last UpdateCharmView; CorrectInput uses it as the upper bound for an
    /// exchange.
    /// </summary>
    private int nowCharm;

    // Use this for initialization
    void Start()
    {
        // Limits typed digits to the digit count of charmLimit; a limit of 9999 allows 4
        // characters.
        exchangeCharmInput.characterLimit = GameCenter.NowSystemSetting.charmLimit.ToString().Length;
    }


    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 显示魅力兑换区域
    /// </summary>
    public void ShowCharm()
    {
        holder.SetActive(true);
    }

    /// <summary>
    /// 快捷设置魅力兑换数量
    /// </summary>
    /// <param name="charm"></param>
    public void quickSetCharm(int charm, bool isPlus = true)
    {
        if (string.IsNullOrEmpty(exchangeCharmInput.value))
        {
            exchangeCharmInput.value = charm.ToString();
        }
        else
        {
            if (isPlus)
            {
                if (int.Parse(exchangeCharmInput.value) + charm <= GameCenter.NowSystemSetting.charmLimit)
                {
                    exchangeCharmInput.value = (int.Parse(exchangeCharmInput.value) + charm).ToString();
                }
                else
                {
                    exchangeCharmInput.value = GameCenter.NowSystemSetting.charmLimit.ToString();
                }
            }
            else
            {
                if (int.Parse(exchangeCharmInput.value) - charm > 0)
                {
                    exchangeCharmInput.value = (int.Parse(exchangeCharmInput.value) - charm).ToString();
                }
                else
                {
                    exchangeCharmInput.value = "1";
                }
            }

        }
        CorrectInput();
    }

    /// <summary>
    /// 更新魅力兑换显示数据
    /// </summary>
    /// <param name="bankCoin"></param>
    /// <param name="charm"></param>
    /// <param name="dailCount"></param>
    public void UpdateCharmView(int bankCoin, int charm, int dailCount)
    {
        nowCharm = charm;
        toggleSaveBankSecondPass.value =
            GameCenter.SaveBankSecondPassDic.ContainsKey(GameCenter.NowUser.puid)
            && !string.IsNullOrEmpty(GameCenter.SaveBankSecondPassDic[GameCenter.NowUser.puid]);

        coinLabel.text = bankCoin.ToString();
        charmLabel.text = nowCharm.ToString();
        leftCountLabel.text = dailCount.ToString();
        exchangeCharmInput.value = string.Empty;
        passInput.value =
            GameCenter.SaveBankSecondPassDic.ContainsKey(GameCenter.NowUser.puid) ?
            Zalretec.EncryptIssue.DesDecrypt(GameCenter.SaveBankSecondPassDic[GameCenter.NowUser.puid], GameCenter.GS.LocalStorageMD5Key) :
            string.Empty;
        buttonExchange.isEnabled = false;
    }
    /// <summary>
    /// A leading zero clears the field. Text with more digits than charmLimit is replaced by the
    /// limit; only the length is compared, so with a limit of 500 the text "999" passes this step.
    /// </summary>
    public void CorrectInput()
    {
        if (exchangeCharmInput.value.Length > 0)
        {
            if (int.Parse(exchangeCharmInput.value.Substring(0, 1)) == 0)
            {
                exchangeCharmInput.value = string.Empty;
            }
            if (exchangeCharmInput.value.Length > GameCenter.NowSystemSetting.charmLimit.ToString().Length)
            {
                exchangeCharmInput.value = GameCenter.NowSystemSetting.charmLimit.ToString();
            }
        }

        // Exchange needs an amount from 1 to the current charm total and a password of at least 6
        // characters.
        buttonExchange.isEnabled = exchangeCharmInput.value.Length > 0
            && int.Parse(exchangeCharmInput.value) > 0
            && int.Parse(exchangeCharmInput.value) <= nowCharm
            && passInput.value.Length >= 6;
    }

    /// <summary>
    /// 发送魅力兑换抽奖-参数为 魅力值、二级密码
    /// </summary>
    /// <param name="charm"></param>
    /// <param name="password"></param>
    private void onUserChramDail(int charm, string password)
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.POST.MsgOut(NetMessageType.BankCharmDial, charm, password);
    }
    /// <summary>
    /// 用户点击兑换按钮，进行兑换操作
    /// </summary>
    public void onUserClickChramDail()
    {
        // Assumes the field holds digits; the button is only enabled after CorrectInput has
        // checked it.
        onUserChramDail(int.Parse(exchangeCharmInput.value), passInput.value);
    }

    /// <summary>
    /// 十連抽
    /// </summary>
    public void fastCharmDail10()
    {
        quickSetCharm(10, true);
    }

    /// <summary>
    /// 五十連抽
    /// </summary>
    public void fastCharmDail50()
    {
        quickSetCharm(50, true);
    }
    /// <summary>
    /// 百連抽
    /// </summary>
    public void fastCharmDail100()
    {
        quickSetCharm(100, true);
    }

    /// <summary>
    /// 加10次
    /// </summary>
    public void plusCharm10()
    {
        quickSetCharm(10, true);
    }

    /// <summary>
    /// 減10次
    /// </summary>
    public void minusCharm10()
    {
        quickSetCharm(10, false);
    }

    /// <summary>
    /// 加1次
    /// </summary>
    public void plusCharm()
    {
        quickSetCharm(1, true);
    }

    /// <summary>
    /// 減1次
    /// </summary>
    public void minusCharm()
    {
        quickSetCharm(1, false);
    }


    /// <summary>
    /// 按下二级密码记录
    /// </summary>
    public void checkSaveBankSecondPassTog()
    {
        // Turning the toggle off saves at once; with the toggle off, saveBankSecondPass writes an
        // empty string for this user.
        if (!toggleSaveBankSecondPass.value)
        {
            //清除记录
            saveBankSecondPass();
        }
    }

    /// <summary>
    /// 保存二级密码记录
    /// </summary>
    public void saveBankSecondPass()
    {
        string writeStr = toggleSaveBankSecondPass.value ?
            Zalretec.EncryptIssue.DesEncrypt(passInput.value, GameCenter.GS.LocalStorageMD5Key) :
            string.Empty;
        // Both branches add the key when it is missing; only an existing key is overwritten.
        if (GameCenter.SaveBankSecondPassDic.Count > 0)
        {
            if (GameCenter.SaveBankSecondPassDic.ContainsKey(GameCenter.NowUser.puid))
            {
                GameCenter.SaveBankSecondPassDic[GameCenter.NowUser.puid] = writeStr;
            }
            else
            {
                GameCenter.SaveBankSecondPassDic.Add(GameCenter.NowUser.puid, writeStr);
            }
        }
        else
        {
            GameCenter.SaveBankSecondPassDic.Add(GameCenter.NowUser.puid, writeStr);
        }

        //保存到Unity本地维护的键值对中
        IdWithDescList temp;

        temp = new IdWithDescList();
        List<IdWithDesc> temp1 = new List<IdWithDesc>();

        foreach (KeyValuePair<string, string> couple in GameCenter.SaveBankSecondPassDic.ToArray())
        {
            temp1.Add(new IdWithDesc(couple.Key, couple.Value));
        }
        temp.list = temp1.ToArray();
        GameCenter.SavePrefsSettings(PrefsSettingKey.SaveBankSecondPass, JsonUtility.ToJson(temp));
    }

}
