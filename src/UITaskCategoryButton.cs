/*
 * Task category tab: it shows the category's description, marks finished tasks with a tag, and
 * remembers its list index for the caller.
 */
using UnityEngine;

public class UITaskCategoryButton : MonoBehaviour
{
    public UIToggle buttonTog;
    public UILabel buttonLabel;

    public GameObject hotTag;
    public GameObject hasNewTag;

    public UserOneTaskCategory nowInfo;
    public int nowIndex;

	void Start ()
    {
	    
	}

    public void UpdateTaskCategoryButtonInfo( UserOneTaskCategory info )
    {
        nowInfo = info;

        buttonLabel.text = info.desc;

        // The new tag follows hasDoneTask; hotTag is not changed here.
        hasNewTag.SetActive(info.hasDoneTask);
    }

    /// <summary>
    /// Called for each list slot: go and index are not used; realIndex is stored, and the toggle is
    /// on only when it equals selectIndex.
    /// </summary>
    public void UpdateItem( GameObject go, int index, int realIndex, UserOneTaskCategory info, int selectIndex )
    {
        nowIndex = realIndex;
        buttonTog.Set( nowIndex == selectIndex, true );
        UpdateTaskCategoryButtonInfo(info);
    }
	
    public int GetRealIndex()
    {
        return nowIndex;
    }
}
