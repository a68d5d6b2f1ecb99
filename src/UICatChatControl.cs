using UnityEngine;

public class UICatChatControl : MonoBehaviour
{
    public UIGrid grid;
    public GameObject button;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Acts only when the button's visibility differs from the MaoLiao state. The grid is
        // re-enabled then so its layout accounts for the change.
        if (button.activeSelf != GameCenter.IsMaoLiaoOpen)
        {
            button.SetActive(GameCenter.IsMaoLiaoOpen);
            grid.enabled = true;
        }
    }

    public void GotoMaoLiao()
    {
        GameCenter.GotoMaoLiao();
    }
}
