using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gun value of a battery indicator. A value above the player's highest unlocked gun value is
/// locked.
/// </summary>
public class IndicatorItem : MonoBehaviour
{
    public int value;

    public BetButtonStatus status;

    public Button button;

    public Text textName;

    public bool IsSelected;

    public void Refresh(string name, int cost)
    {
        textName.text = name;
        status = cost > UserManager.GetInstance().myselfUserInfo.guanvalue ? BetButtonStatus.Lock : BetButtonStatus.Using;
    }
}
