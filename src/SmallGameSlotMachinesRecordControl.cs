/*
 * Copies history entries into the record rows in order. Rows beyond the list's length, and every
 * row when the list is empty, keep the icons they already had.
 */
using UnityEngine;

public class SmallGameSlotMachinesRecordControl : MonoBehaviour {
	public SmallGameSlotMachinesRecordsFishes[] fishRecordList;

	public void setFishesRecordIcon(SmallGameRavineHistoryRecorder[] list){
		int index = 0;
		foreach (SmallGameSlotMachinesRecordsFishes s in fishRecordList){
			if(list.Length > index){
				s.setIcon(list[index].betSysPrizeKey, list[index].betPrizeDoubleKey);
				index ++;
			}
		}
	}
}
