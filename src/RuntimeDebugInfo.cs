using Zalretec;
using UnityEngine;

using System;


// 用于运行时物理 网络 检查用的 记录时间用类
public class RuntimeDebugInfo {

	public DateTime lastPostOfficeInboxTime;
	public int postOfficeTimeoutCount;

	public RuntimeDebugInfo() {	}

	public void messageIntoPostOffice() {
		this.lastPostOfficeInboxTime = System.DateTime.Now;
		// Any incoming message resets the consecutive-timeout counter.
		this.postOfficeTimeoutCount = 0;
	}

	/// <summary>
	/// 检查事件
	/// </summary>
	/// <param name="timeMax"> 限制时间</param>
	/// <param name="countMax"> 连续次数</param>
	/// <param name="callback"> 回调 </param>
	public void checkTime(int timeMax, int countMax, Action callback) {
		int left = getTimeLeft();
		// Despite its name, getTimeLeft returns milliseconds elapsed since the last message, so
		// timeMax is in milliseconds.
		if(left >= timeMax) {
			this.postOfficeTimeoutCount ++;
			if(this.postOfficeTimeoutCount >= countMax) {
				// The counter is reset before the callback, so it fires once per countMax
				// consecutive timed-out checks.
				this.postOfficeTimeoutCount = 0;
				callback();
			}
		}
	}

	public int getTimeLeft() {
		return (int)Math.Min(int.MaxValue, (System.DateTime.Now.Subtract(this.lastPostOfficeInboxTime)).TotalMilliseconds);
	}

}
