/*
 * Animates a level progress bar and its level number. OnInit sets the starting level and
 * experience, OnProgress sets a new experience target that Update approaches a step per frame, and
 * OnLevelUp queues level changes. Update plays one queued entry at a time: it fills and resets the
 * bar for each level passed, then moves toward that entry's experience. The current and target
 * level and experience, the bar capacity and the step are all shared between these calls and
 * Update. Once the top level is reached, the capacity switches to the max-level bonus value.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelControl : MonoBehaviour
{
	public UIProgressBar LevelProgress;//等级进度条
	public UILabel LevelNumLabel;//等级数字
    public UISprite getExp;
    public UISprite lvBg;
    public UISprite lvFg;
    public UISprite lvL;

    //升级显示队列
    List<LevelUpgradeInfo> msgInfoList;
	/// <summary>
	/// Per-level capacities read by GetLevelMaxExp; the list must not be empty, because the lookup
	/// falls back to its first entry.
	/// </summary>
	List<LevelUpgradeInfo> levelUpgradeValueInfoList;
    //最大等级定义
    LevelMaxDefineInfo _maxDefine;
	int curLevelNum;//当前进度条等级
	int tagLevelNum;//目标进度条等级

	//等级经验配置
	long levelExp = 500;
	long curLevelExp;
	long tagLevelExp;

    public int progressSpeed = 50;
	bool isOnLevelUpWorking;

	public int lenth;

	/// <summary>
	/// Per-frame step for ordinary gains, set by OnProgress; level-up animation uses levelExp /
	/// progressSpeed instead.
	/// </summary>
	long rate;
	public int defFrame = 25;//默认帧速率

    public void OnInit(List<LevelUpgradeInfo> list, int level, long exp, LevelMaxDefineInfo maxDefine)
    {
        // The queue is created here as well, so OnLevelUp works even when it is called before
        // Start.
        if (msgInfoList == null) { msgInfoList = new List<LevelUpgradeInfo>(); }
        levelUpgradeValueInfoList = list;
        _maxDefine = maxDefine;
        curLevelExp = exp;
        tagLevelExp = exp;
        levelExp = GetLevelMaxExp(level);
        curLevelNum = level;
        tagLevelNum = level;
        // At the top level the max-level sprites are used and the bar is measured against
        // bounsMaxExp instead of the table value.
        if (_maxDefine.maxLevel == level)
        {
            changeToMaxLvSp();
            levelExp = _maxDefine.bounsMaxExp;
        }
        else
        {
            changeToDefaultLvSp();
        }
        SetLevelProgress(exp, levelExp, curLevelNum);
	}

	public void OnProgress(long exp)
	{
        if (getExp != null)
        {
            doUpGradeAnimation();
        }
        tagLevelExp = exp;

		// Example: current 100, target 600 and defFrame 25 give 20 per frame, so the bar reaches
		// the target in 25 frames.
		rate = (tagLevelExp - curLevelExp) / defFrame;
		// Any per-frame step below 1 is replaced by 1, so a small gain still advances at least
		// 1 per frame.
		if (rate<1) rate = 1;
	}

	public void OnLevelUp(int level, long exp)
	{
		LevelUpgradeInfo msgInfo = new LevelUpgradeInfo();
		msgInfo.exp = exp;
		msgInfo.index = level;

        if (level == _maxDefine.maxLevel)
        {
            changeToMaxLvSp();
            // An exp of -1 at the top level is queued as 0 experience at maxLevel.
            if (exp == -1)
            {
                msgInfo.exp = 0;
                msgInfo.index = _maxDefine.maxLevel;
            }
        }
		
		msgInfoList.Add(msgInfo);
	}

	void Start()
	{
        msgInfoList = new List<LevelUpgradeInfo>();
	}

	void Update()
	{
		if (isOnLevelUpWorking) {           //如果正在升级动画里
			if (curLevelExp < levelExp) {		//如果不满级
				// Fixed step of capacity over progressSpeed, e.g. 500 / 50 = 10 per frame, so a
				// full bar takes about 50 frames; the step is not clamped below the target level,
				// so the last one can pass the capacity before the next frame resets it.
				moveProgressBar(levelExp / progressSpeed);
			} else {							//如果 进度条到 100%
                curLevelExp = 0;
                curLevelNum ++;
                if (_maxDefine.maxLevel == curLevelNum)
                {
			    	levelExp = _maxDefine.bounsMaxExp;
                }
                else
                {
                    levelExp = GetLevelMaxExp(curLevelNum);
                }

                // The animation only stops when the counter equals the target exactly, so it is
                // only started for a target above the current level.
                if (curLevelNum==tagLevelNum){
					isOnLevelUpWorking = false;
				}
            
				SetLevelProgress(curLevelExp, levelExp, curLevelNum);
			}
		}else if(!isOnLevelUpWorking) {	//如果 没有在升级动画里
            if (msgInfoList.Count > 0) { //如果升级信息队列不为空，开启升级动画
                    // One entry is taken per idle frame; its exp becomes the stopping point on the
                    // target level.
                    tagLevelNum = msgInfoList[0].index;
                    tagLevelExp = msgInfoList[0].exp;
                    msgInfoList.RemoveAt(0);

                // An entry at or below the current level starts no animation; the bar then only
                // moves toward its exp through rate, and only if that exp is higher.
                isOnLevelUpWorking = tagLevelNum > curLevelNum;		//开启升级动画
            }else if(curLevelExp<tagLevelExp){
                moveProgressBar(rate);
            }
		}
	}
    
    private void doUpGradeAnimation()
    {
        // Skips the request while either fade step is pending, so calls during the 0.4 second
        // fade-in and fade-out do nothing.
        if (!IsInvoking("waitFinish") && !IsInvoking("waitEndFinish"))
        {
            getExp.gameObject.SetActive(true);
            getExp.alpha = 0f;
            TweenAlpha.Begin(getExp.gameObject, 0.2f, 1f, 0f);
            Invoke("waitFinish", 0.2f);
        }

    }

    private void waitFinish()
    {
        if (!IsInvoking("waitEndFinish"))
        {
            TweenAlpha.Begin(getExp.gameObject, 0.2f, 0, 0f);
            Invoke("waitEndFinish", 0.2f);
        }
    }

    private void waitEndFinish()
    {
        getExp.gameObject.SetActive(false);
    }

	/// <summary>
	/// 移动进度条
	/// </summary>
    private void moveProgressBar(long _rate)
	{
		// Below the target level the step is used as is; on the target level it is cut to the
		// remaining gap so the bar stops exactly at tagLevelExp, e.g. 590 toward 600 with step 20
		// moves only 10.
		if (curLevelNum < tagLevelNum)
		{

		}
        else if(tagLevelExp - curLevelExp < _rate)
		{
            _rate = tagLevelExp - curLevelExp;
		}
        
        curLevelExp += _rate;
		SetLevelProgress(curLevelExp,levelExp,curLevelNum);
	}

    // 获取特定等级经验
    private long GetLevelMaxExp(int level)
	{
        // Falls back to the first entry's exp when no entry has the requested index; an empty list
        // throws here.
        long thatLevelExp = levelUpgradeValueInfoList[0].exp;

		for (int i = 0; i < levelUpgradeValueInfoList.Count; i++)
		{
			if (levelUpgradeValueInfoList[i].index == level)
			{
                thatLevelExp = levelUpgradeValueInfoList[i].exp;
				break;
			}
		}

        return thatLevelExp;
	}

	/// <summary>
	/// 设置进度条
	/// </summary>
    private void SetLevelProgress(long exp1, long exp2, int level)
    {
        LevelNumLabel.text = level +string.Empty;
        // Fill fraction, e.g. 250 of 500 gives 0.5.
        LevelProgress.value = (float)exp1 / (float)exp2;
    }

    private void changeToMaxLvSp()
    {
        lvBg.spriteName = "expload_04";
        lvFg.spriteName = "expload_05";
        lvL.spriteName = "expload_06";
        getExp.spriteName="expload_08";
    }
    private void changeToDefaultLvSp()
    {
        lvBg.spriteName = "expload_01";
        lvFg.spriteName = "expload_02";
        lvL.spriteName = "expload_03";
        getExp.spriteName = "expload_07";
    }
}
