/*
 * Lets a user submit three text lines to a server endpoint, then polls that endpoint and shows the
 * replies in a text box. Every request names the sender by the device's unique identifier with
 * "GUA-" in front. A reply of "0" switches to Working, which shows the worker panel, starts a
 * repeating ping every duration seconds and copies the output buffer to outputBox each frame. A
 * reply other than "0" or "1", a request error, or onStop returns to Idle and cancels the ping.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class SendSpicalMessage : MonoBehaviour
{

    /// <summary>
    /// 逻辑定义：
    /// 优先保证 p2p 类广播的实时性，
    /// 其次保证 World 类广播，通过 World 类广播的占用量让系统方面控制。
    /// gameId    由设备唯一标识生成
    /// </summary>

    private string myGuid;
    private StringBuilder output;
    /// <summary>
    /// Only setStatus changes this after Start; it decides which panel shows and whether pings
    /// repeat.
    /// </summary>
    private GUA_SendSpicalMessageStatus status;
    public GameObject idle;
    public GameObject worker;
    public Text[] contents;
    public Text myGuidA, myGuidB;
    public Text outputBox, errorText;
    /// <summary>
    /// The endpoint path is appended to this directly, so it needs its own trailing separator.
    /// </summary>
    public string serverAdd;
    public float duration;      //间隔时间
    // Use this for initialization
    void Start()
    {
        myGuid = "GUA-" + SystemInfo.deviceUniqueIdentifier;
        output = new StringBuilder();
        status = GUA_SendSpicalMessageStatus.Idle;
        idle.SetActive(true);
        worker.SetActive(false);
        myGuidA.text = myGuid;
        myGuidB.text = myGuid;
    }

    // Update is called once per frame
    void Update()
    {
        if (status == GUA_SendSpicalMessageStatus.Working)    //刷新输出信息
        {
            outputBox.text = output.ToString();
        }
    }

    public void onUserSendMessage()
    {
        sendMessage(contents[0].text, contents[1].text, contents[2].text);
    }

    //停止
    public void onStop()
    {
        setStatus(GUA_SendSpicalMessageStatus.Idle);
    }


    private void sendMessage(string content1, string content2, string content3)
    {
        errorText.text = "服务器反馈：";
        StringBuilder sb = new StringBuilder();
        sb.Append(serverAdd);
        // The contents are URL encoded before they go into the query string.
        sb.Append("record_special_user_speak?");
        sb.Append("gameid=").Append(myGuid).Append("&")
            .Append("speakContent1=").Append(Uri.EscapeDataString(content1)).Append("&")
            .Append("speakContent2=").Append(Uri.EscapeDataString(content2)).Append("&")
            .Append("speakContent3=").Append(Uri.EscapeDataString(content3));
        GameCenterHttpClient.HttpCall(sb.ToString(), dealResponse, dealError);
    }



    /// <summary>
    /// Sends only gameid to the same endpoint, and the reply goes through dealResponse, so while
    /// Working a "1" appends a publish notice.
    /// </summary>
    private void sendPing()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(serverAdd);
        sb.Append("record_special_user_speak?");
        sb.Append("gameid=").Append(myGuid);
        GameCenterHttpClient.HttpCall(sb.ToString(), dealResponse, dealError);
    }

    private void dealResponse(string r)
    {
        if (r == "0")//后台返回结果 0 提交成功  1 发布成功等待广播 -1 提交失败 or 发布失败
        {
            // An accepted submission starts a fresh log instead of appending to the previous one.
            output = new StringBuilder();
            output.Append("提交成功！等待发布！").Append("\n");
            setStatus(GUA_SendSpicalMessageStatus.Working);
        }
        else if (r == "1")
        {
            output.Append("信息发布成功！").Append("\n");
            output.Append(DateTime.Now.ToString()).Append("\n");
            // Random.Range with ints picks one of the three content fields, index 0 to 2.
            output.Append("发布内容：").Append(contents[UnityEngine.Random.Range(0, 3)].text).Append("\n");
        }
        else
        {
            output.Append("服务器反馈失败！").Append("\n");
            setStatus(GUA_SendSpicalMessageStatus.Idle);
            errorText.text = "提交失败，提交内容有误，最多20个字符，不要频繁提交！";
        }
    }

    private void dealError(Exception error)
    {
        output.Append("服务器连接错误！ ").Append("\n");
        output.Append(error.ToString());
        setStatus(GUA_SendSpicalMessageStatus.Idle);
        errorText.text = "服务器返回错误！" + error.ToString();
    }

    /// <summary>
    /// Returning early on the same status keeps a repeated "0" reply from scheduling a second
    /// repeating ping.
    /// </summary>
    private void setStatus(GUA_SendSpicalMessageStatus type)
    {
        if (status == type)
        {
            return;
        }
        if (type == GUA_SendSpicalMessageStatus.Idle)
        {
            errorText.text = "服务器反馈：";
            StopAllCoroutines();
            CancelInvoke("sendPing");
            idle.SetActive(true);
            worker.SetActive(false);
        }
        else
        {
            InvokeRepeating("sendPing", duration, duration);
            idle.SetActive(false);
            worker.SetActive(true);
        }
        status = type;
    }
}
