using UnityEngine;

/// <summary>
/// The rage add bar; its RageAddBarItem children are the skills.
/// </summary>
public class RageAddBarItems : MonoBehaviour
{
    public void ShowOrHide()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void HiddenAllBackButton()
    {
        foreach (RageAddBarItem item in transform.GetComponentsInChildren<RageAddBarItem>(true))
        {
            item.backButton.SetActive(false);
        }
    }
}
