/*
 * Shows task categories as toggle buttons and the selected category's tasks as a list. Both lists
 * switch layout: more than five entries go to a manager and the scroll view is enabled, while five
 * or fewer are placed directly in fixed slots. nowCategoryType holds the selection, and -1 means
 * none. In that case UpdateButtonInfo queues showDefault to pick the first button.
 */
using UnityEngine;

public class WindowTask : MonoBehaviour {

	public TaskCategoryItemManager buttonManager;
	public TaskItemManager itemManager;

	public UIGrid buttonGrid;
	public UIGrid itemGrid;
	public UIScrollView buttonView;
	public UIScrollView itemView;
	
	public UITaskCategoryButton[] buttons;
	public UITaskItem[] items;

	public UserOneTaskCategory[] allTaskCategory;
	public UserOneTask[] allTask;

	int nowCategoryType = -1;

	void Start () {
	
	}
	
	void Update () {

	}

	public void clickButtonItem(UITaskCategoryButton button)
	{
		// Runs only for the button being switched on. Every item slot is put back at its starting
		// row before the category loads.
		if(button.buttonTog.value){
			buttonManager.selectIndex = button.GetRealIndex();
			UserOneTask[] infos = GameCenter.TaskManageCenter.GetTaskByCategory(button.nowInfo.type);
			nowCategoryType = button.nowInfo.type;
			for(int i=0;i<items.Length;i++)
			{
				items[i].transform.localPosition = new Vector3(0,-i*itemManager.itemSize,0);
				items[i].nowIndex = 0;
			}
            UpdateTaskView(infos);
		}
	}

	public void UpdateButtonInfo()
	{
		allTaskCategory = GameCenter.TaskManageCenter.AllTaskCategory;
		if(allTaskCategory.Length == 0)
			return;

		// A kept selection of type 1 is dropped when the first category is no longer type 1, so
		// the default gets picked again.
		if(allTaskCategory[0].type != 1 && nowCategoryType == 1)
		{
			nowCategoryType = -1;
		}

		if(allTaskCategory.Length > 5){
			buttonManager.enabled = true;
			buttonView.enabled = true;
			buttonManager.SetTaskCategoryInfo(allTaskCategory);
			buttonManager.RefreshAllChildren();
		}
		else
		{
			// Fixed layout: the scroll view is reset and disabled, and each button sits one
			// itemSize below the previous one.
			buttonView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			buttonView.transform.localPosition = new Vector3(-556,-54,0);
			buttonManager.enabled = false;
			buttonView.enabled = false;
			for(int i=0;i<buttons.Length;i++)
			{
				buttons[i].transform.localPosition = new Vector3(0,-i*buttonManager.itemSize,0);
				buttons[i].nowIndex = -i;
				if(i<allTaskCategory.Length){
					buttons[i].gameObject.SetActive(true);
					buttons[i].UpdateTaskCategoryButtonInfo(allTaskCategory[i]);
				}else{
					buttons[i].gameObject.SetActive(false);
				}
			}
		}

		// Invoke with zero delay defers showDefault instead of calling it now. IsInvoking keeps a
		// second call from being queued.
		if(!IsInvoking("showDefault") && nowCategoryType == -1)
		{
			Invoke("showDefault",0);
		}
	}

	public void showDefault()
	{
		buttons[0].buttonTog.value = true;
		nowCategoryType = buttons[0].nowInfo.type;
		UpdateTaskView(GameCenter.TaskManageCenter.GetTaskByCategory(buttons[0].nowInfo.type));
	}

	public void UpdateTaskView(UserOneTask[] infos)
	{
		allTask = infos;
        itemView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        itemView.transform.localPosition = Vector3.zero;

        if (allTask.Length > 5){
			itemManager.enabled = true;
			itemView.enabled = true;
			itemManager.SetTaskInfo(allTask);
			itemManager.RefreshAllChildren();
		}
		else
		{
			// Stops any running spring so it cannot move the panel that was just reset.
			SpringPanel scrollPanel = itemView.GetComponent<SpringPanel>();
			if(scrollPanel != null) {
				scrollPanel.enabled = false;
			}
			itemManager.enabled = false;
			itemView.enabled = infos.Length == 5; // when the length equal 5,allow touching
			itemView.GetComponent<UIPanel>().onClipMove = null;
			for(int i = 0 ; i < items.Length ; i ++)
			{
				items[i].transform.localPosition = new Vector3(0,-i*itemManager.itemSize,0);
				items[i].nowIndex = -i;
				if(i < allTask.Length){
					items[i].gameObject.SetActive(true);
					items[i].UpdateTaskItem(allTask[i]);
				}else{
					items[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void RefreshTask()
	{
		// Goes first because it may reset nowCategoryType to -1 and queue showDefault, which later
		// replaces this view.
		UpdateButtonInfo();
		UpdateTaskView(GameCenter.TaskManageCenter.GetTaskByCategory(nowCategoryType));
	}

	public void CloseWindowTask()
	{ 
		GameCenter.WINDOW.closeWindowTask();
		// Reset so the next opening falls back to the first category.
		nowCategoryType = -1;
	}
	
}
