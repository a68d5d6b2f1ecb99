/*
 * Models an operations promo event built from a server Hashtable, with the compact
 * PromoEventStatusBrief struct carrying later progress updates. Only DrawReward events parse tier
 * thresholds and per-tier rewards; other event types leave both lists null. The tier methods map
 * nowTarget, a threshold value, to its position in targetList, and -1 in nowTarget means every
 * tier is done. setEventWeight recomputes sortWeight at the end of the constructor and in
 * UpdateStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Zalretec;

[Serializable]
public struct PromoEventStatusBrief {
	/// 运营活动唯一ID
	public string eventId;
	/// 运营活动状态
	public bool isReady;
	/// 当前档级
	public int nowTarget;
	/// 当前进度
	public int nowProgress;

	public PromoEventStatusBrief(string id, bool flag, int target, int progress) {
		eventId = id;
		isReady = flag;
		nowTarget = target;
		nowProgress = progress;
	}
}

/// 运营活动数据结构
[Serializable]
public class PromoEventStatus {

	public string eventId;
	/// 图片地址
	public string imgAddress = string.Empty;
	/// 活动开始日期
	private DateTime startDate;
	/// 活动结束日期
	private DateTime endDate;
	// 可见时间段描述
	public string dateDesc;
	/// 标题
	public string mainTitle;
	/// 副标题
	public string subTitle;
	/// 运营活动热门
	public bool isHotEvent;
	/// 活动描述
	public string eventDesc;
	/// 图片尺寸
	public PromoEventImageSize imageSize;
	/// 按钮文本
	public string actionButtonText;
	/// 活动类型
	public PromoEventType eventType;
	/// 团团点击类型
	public InternalActionType actionType;
	/// 打开网页的地址
	public string webUrl = string.Empty;
	/// 活动档位列表
	public int[] targetList;
	/// 活动奖品列表
	public PromoTargetReward[] prizeList;
	/// 是否可领取
	public bool isReady;
	/// 当前档位
	public int nowTarget;
	/// 当前进度
	public int nowProgress;
	/// 是否阅读过的状态
	public bool isReaded;
	/// 静态分配权重
	public int initWeight;
	/// <summary>
	/// Placeholder value; setEventWeight replaces it at the end of the constructor.
	/// </summary>
	public int sortWeight = 100;

	public PromoEventStatus (System.Collections.Hashtable res, int initW = 0) {

		this.eventId = (string)res["eventId"];
		DateTime.TryParse((string)res["startDate"], out this.startDate);
		DateTime.TryParse((string)res["endDate"], out this.endDate);
		// A date that fails to parse stays DateTime.MinValue and prints as 0001.01.01.
		this.dateDesc = startDate.ToString("yyyy.MM.dd") + " - " + endDate.ToString("yyyy.MM.dd");

		this.mainTitle = (string)res["mainTitle"];
		this.subTitle = (string)res["subTitle"];
		this.eventDesc = (string)res["eventDesc"];

		this.imgAddress = (string)res["imgAddress"];
		this.webUrl = (string)res["webUrl"];

		this.actionButtonText = (string)res["actionButtonText"];

		this.isHotEvent = (Base.GetHashValue(res, "isHotEvent", 0) == 1) ? true : false;

		this.imageSize = (PromoEventImageSize)Base.GetHashValue(res, "imageSize", 0);
		this.actionType = (InternalActionType)Base.GetHashValue(res, "actionType", 0);
		this.eventType = (PromoEventType)Base.GetHashValue(res, "eventType", 0);

		this.isReady = (Base.GetHashValue(res, "isReady", 0) == 1) ? true : false;

		// 抽奖活动数据
		if(this.eventType == PromoEventType.DrawReward) {
			// 进度信息
			this.nowTarget = Base.GetHashValue(res, "nowTarget", 0);
			this.nowProgress = Base.GetHashValue(res, "nowProgress", 0);
			// 档位列表
			string targetStr = (string)res["targetList"];
			string[] targetParse;
			// targetList is comma-separated integers, e.g. "10,50,100" gives {10, 50, 100}.
			if(targetStr.IndexOf(",") > 0) {
				targetParse = targetStr.Split(',');
			} else {
				targetParse = new string[] { targetStr };
			}
			List<int> tList = new List<int>();
			foreach(string item in targetParse) {
				tList.Add(int.Parse(item));
			}
			this.targetList = tList.ToArray();
			// 档位奖励列表
			string prizeStr = (string)res["prizeList"];
			string[] prizeParse;
			// prizeList holds one entry per tier, separated by commas. Inside a tier, rewards are
			// joined by '&' and each reward is "id|count". So "a|100&b|5,a|300" yields two tiers,
			// the first with two rewards.
			if(prizeStr.IndexOf(",") > 0) {
				prizeParse = prizeStr.Split(',');
			} else {
				prizeParse = new string[] { prizeStr };
			}
			List<PromoTargetReward> pList = new List<PromoTargetReward>();
			foreach(string item in prizeParse) {
				string[] itemPrizeSplit;
				List<IdWithCount> rewardList = new List<IdWithCount>();
				if(item.IndexOf('&') > 0) {
					itemPrizeSplit = item.Split('&');
				} else {
					itemPrizeSplit = new string[] { item };
				}
				foreach(string prize in itemPrizeSplit) {
					string[] info = prize.Split('|');
					rewardList.Add(new IdWithCount(info[0], int.Parse(info[1])));
				}
				PromoTargetReward oneDetail = new PromoTargetReward();
				oneDetail.reward = rewardList.ToArray();
				pList.Add(oneDetail);
			}
			this.prizeList = pList.ToArray();
		} else {
			this.targetList = null;
			this.prizeList = null;
		}

		this.initWeight = initW;
		// Must come after the initWeight assignment because the weight calculation reads
		// initWeight.
		this.setEventWeight();
	}

	/// <summary>
	/// Applies a brief only when its eventId matches; otherwise the call does nothing. On a match
	/// it also refreshes the sort weight.
	/// </summary>
	public void UpdateStatus(PromoEventStatusBrief brief) {
		if(this.eventId == brief.eventId) {
			this.isReady = brief.isReady;
			this.nowTarget = brief.nowTarget;
			this.nowProgress = brief.nowProgress;
			this.setEventWeight();
		}
	}

	/// 计算当前可领取的奖励
	public IdWithCount[] GetNowReward() {
		// Gives an empty array when the event is not DrawReward or when nowTarget's lookup in
		// targetList gives -1.
		if(this.eventType == PromoEventType.DrawReward) {
			if(this.nowTarget != -1) {
				int index = Base.GetArrayIndex(this.targetList, this.nowTarget);
				if(index != -1) {
					return this.prizeList[index].reward;
				}
			} else {	// 全部领取完成，默认给出最后一个奖励
				return this.prizeList[this.prizeList.Length - 1].reward;
			}

		}
		// Default Return
		return new IdWithCount[0];
	}

	/// 计算当前进度所在的档次
	public int GetNowTarget() {
		if(this.eventType == PromoEventType.DrawReward && this.nowTarget != -1) {
			int index = Base.GetArrayIndex(this.targetList, this.nowTarget);
			return index;
		}
		return -1;
	}

	/// 计算当前活动档位情况
	/// -1 已完成
	/// 0 未达成
	/// 1 可领取 
	public int[] GetTargetStatus() {
		// Example: targetList {10, 50, 100} with nowTarget 50 and isReady gives {-1, 1, 0}; with
		// isReady false it gives {-1, 0, 0}.
		if(this.eventType == PromoEventType.DrawReward) {
			// 初始化
			List<int> tmpSts = new List<int>();
			for(int i = 0; i < this.targetList.Length; i ++) {
				tmpSts.Add(0);
			}
			int[] statusList = tmpSts.ToArray();

			// 按档匹配状态
			if(this.nowTarget == -1) {				// 档位全部
				for(int i = 0; i < statusList.Length; i ++ ) {
					statusList[i] = -1;
				}
			} else {
				int nowIndex = Base.GetArrayIndex(this.targetList, this.nowTarget);
				for(int i = 0; i < statusList.Length; i ++) {
					if(i < nowIndex) {		// 已完成
						statusList[i] = -1;
					} else if(i > nowIndex) {	// 未完成
						statusList[i] = 0;
					} else {
						// 当前档位
						// 可领取状态判定
						if(isReady) {
							statusList[i] = 1;
						} else {
							statusList[i] = 0;
						}
					}
				}
			}

			return statusList;
		}
		// Default Return
		return new int[0];
	}

	/**
		静态标置权重0-99
		运营排序标置权重100+

		设置权重计算逻辑
		初始权重100
		热门加权权重50

		满足领取标置，加权100

		达成所有档位，权重减权 -150
	*/
	private void setEventWeight() {
		// Example: initWeight 5 on a ready, hot event gives 100+5+100+50 = 255. A hot event that
		// is not ready and has every tier done gives 100+5+50-150 = 5.
		int weight = 100;
		// 静态加权
		weight += this.initWeight;
		// 领取标置
		if(this.isReady) {
			weight += 100;
		}
		// 热门标置
		if(this.isHotEvent) {
			weight += 50;
		}
		// 已全部达成
		if(this.nowTarget == -1) {
			weight -= 150;
		}

		// 设置当前权重
		this.sortWeight = weight;
	}
	public bool IsHaveImage() {
		// This is a prefix test, so both http and https addresses count.
		return this.imgAddress.StartsWith("http");
	}
}
