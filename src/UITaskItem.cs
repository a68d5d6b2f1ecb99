/*
 * Task list row: UpdateTaskItem fills the reward, texts and progress from a UserOneTask and keeps
 * it, so that GetTaskReward can claim by that task's id while a loading indicator shows.
 */
using UnityEngine;

public class UITaskItem : MonoBehaviour
{
    public UISprite rewardIcon;
    public UILabel rewardLabel;
    public UILabel titleLabel;
    public UILabel descLabel;

    public UIProgressBar progress;
    public UILabel progressLabel;

    public UIButton button;
    public UILabel buttonLabel;

    public GameObject completeEff;

    UserOneTask nowInfo;

    public int nowIndex;

    void Start()
    {

    }

    public void UpdateTaskItem(UserOneTask info)
    {
        nowInfo = info;

        // Shows the count of the first prize only, so info.prize must have at least one entry.
        rewardLabel.text = info.prize[0].count.ToString();
        titleLabel.text = info.title;
        descLabel.text = info.desc;

        float value = (float)(info.progress);
        float target = (float)(info.target);
        // The fraction done; for example, progress 3 with target 10 gives 0.3 and the label
        // "3/10".
        progress.value = value / target;
        progressLabel.text = info.progress + "/" + info.target;

        // Status 1 is the only state with a clickable button; status 2 switches the label and
        // shows the completion effect.
        button.isEnabled = info.status == 1;
        buttonLabel.text = info.status == 2 ? "已领取" : "领取奖励";
        completeEff.SetActive(info.status == 2);
    }

    public void UpdateTaskItem(GameObject go, int index, int realIndex, UserOneTask info)
    {
        nowIndex = realIndex;
        UpdateTaskItem(info);
    }

    /// <summary>
    /// Depends on UpdateTaskItem having stored nowInfo first.
    /// </summary>
    public void GetTaskReward()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.UserOnTaskDraw(nowInfo.id);
    }

    public UserOneTask GetNowInfo()
    {
        return nowInfo;
    }

}
