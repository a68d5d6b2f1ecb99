using UnityEngine;

public class SmallGameSlotMachinesBankerResultItems : MonoBehaviour {
  

  public UILabel bankerResult;

  // Use this for initialization
  void Start () {
    
  }
  
  // Update is called once per frame
  void Update () {
    
  }

  /// <summary>
  /// 回掉传过来的数值
  /// </summary>
  /// <param name="num">Number.</param>
  public void setBankerLabelNumber(int num){
    // Shows the number as given, without the "w" or 万 shortening.
    bankerResult.text = num.ToString ();
   
  }


}
