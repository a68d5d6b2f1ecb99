/*
 * Fills a grid of ten result columns in the history panel. Each record string is split on '|', and
 * each token sets one sprite to win ("1"), draw ("0") or lose (anything else).
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallGameSlotMachinesJinHuaRecordsControl : MonoBehaviour
{
		public Dictionary<int, List<GameObject>> recordList;
		#region recordObj;
		public List<GameObject> list1; 
		public List<GameObject> list2; 
		public List<GameObject> list3; 
		public List<GameObject> list4; 
		public List<GameObject> list5; 
		public List<GameObject> list6; 
		public List<GameObject> list7; 
		public List<GameObject> list8; 
		public List<GameObject> list9; 
		public List<GameObject> list10; 
		#endregion
		private Dictionary<int, List<string>> recordStringList;
		public string[] data = null;

		void Start ()
		{
				
		}



		void Update ()
		{
				if (data != null) {
						
				}
		}


		/// <summary>
		/// Rebuilds both lookups on every call. info must hold at most ten strings, and string j
		/// needs at least as many tokens as column j has objects, or the lookups throw.
		/// </summary>
		public void setHistoryRecords(string[] info)
		{
				
				recordList = new Dictionary<int, List<GameObject>>();
				recordList.Add(0,list1);
				recordList.Add(1,list2);
				recordList.Add(2,list3);
				recordList.Add(3,list4);
				recordList.Add(4,list5);
				recordList.Add(5,list6);
				recordList.Add(6,list7);
				recordList.Add(7,list8);
				recordList.Add(8,list9);
				recordList.Add(9,list10);
				
				recordStringList = new Dictionary<int, List<string>>();
				for (int i = 0; i < info.Length; i++) {
						string[] parts = Zalretec.Base.GetListFromString(info [i], '|');
						List<string> l = Zalretec.Base.GetListFromArray<string>(parts);
						recordStringList.Add(i,l);
				}

				// Columns follow the order of info: info[0] fills list1, info[1] fills list2, and
				// so on.
				for (int j = 0; j < recordStringList.Count; j++) {
						for (int k = 0; k < recordList[j].Count; k++) {
								UISprite mysp = recordList[j][k].GetComponent<UISprite>();
								if (recordStringList[j][k]=="1") {
										mysp.spriteName="record_win";
								} else if (recordStringList[j][k]=="0") {
										mysp.spriteName="record_draw";
								} else {
										mysp.spriteName="record_lose";
								}
						}
				}
		}
}
