/*
 * Shows, each frame while dataSource is set, this spot's bet count for myType; counts of 100000 or
 * more become count/10000 plus 万, e.g. 150000 gives 15万.
 */
using UnityEngine;
public class SmallGameSlotMachinesBetPosition : MonoBehaviour {

  public string myType;
  public UILabel labelConut;

  public SmallGameSlotMachines1Control dataSource;

  // Update is called once per frame
  void Update () {
    if (dataSource != null) {
      labelConut.text= dataSource.getNowUserBetCount(myType) >= 100000 ? (dataSource.getNowUserBetCount(myType) / 10000).ToString() + "万" : (dataSource.getNowUserBetCount(myType)).ToString();
    }
  }
}
