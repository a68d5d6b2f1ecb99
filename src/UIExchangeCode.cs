/*
 * Lets the user type a code and send it to open a package. The branch lobby setting decides
 * whether the entry button is visible.
 */
using UnityEngine;

public class UIExchangeCode : MonoBehaviour
{
    public GameObject holder;
    public UIInput exchangeInput;
    public UIButton exchangeButton;

    public GameObject exchangeCodeButton;

    void Start()
    {
        if (exchangeCodeButton != null)
        {
            // exchangeCodeButton is optional; when it is not assigned, this step is skipped.
            exchangeCodeButton.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage);
        }
    }

    public void ShowExchangeView()
    {
        holder.SetActive(true);

        exchangeInput.value = string.Empty;
        exchangeButton.isEnabled = false;
    }

    public void CloseExchangeView()
    {
        holder.SetActive(false);
    }

    public void OnUserOpenPackage()
    {
        CloseExchangeView();
        // The view is closed before the code is sent.
        GameCenter.onUserOpenPackage(exchangeInput.value);
    }

    public void CorrectInput()
    {
        // Any non-empty input enables the button.
        exchangeButton.isEnabled = exchangeInput.value.Length > 0;
    }
}
