/*
 * Cached leaderboard page for one day type and index. The constructor stamps the current time and
 * starts with an empty list, a default self entry and isAtLeastGotOnce false.
 */
using System;
using Zalretec;

using UnityEngine;

public class TopBoardLocalStorage {

	public TopBoardDayType type;
	public int index;

	public DateTime whenUserGotData;
	public bool isAtLeastGotOnce;

	public TopBoardInfo[] allData;
	public TopBoardInfo selfData;

	public TopBoardLocalStorage() {}

	public TopBoardLocalStorage(TopBoardDayType _type, int _index) {
		this.type = _type;
		this.index = _index;
		this.whenUserGotData = System.DateTime.Now;
		this.isAtLeastGotOnce = false;

		this.allData = new TopBoardInfo[0];
		this.selfData = new TopBoardInfo();
	}
}
