[System.Serializable]
public class TomorrowPrize {
	// -1 未完成全部大厅充值，需引导
	// 0 需领取
	// 1 已领取
	public int state;  // 0, 1, -1
	// 0 可以领取
	// 1 已经领取完成
	public int recState;  // 0, 1
	// 领取倒计时（ state = 1 && recState = 1 标记已领取-同时为最后一个充值，不需要倒计时）
	public int remainTime;
	// 领取奖品列表
	public IdWithDesc[] prizes; // actual prize list
	// 首档位标记 true - 600, false - 60
	public int first;
}
