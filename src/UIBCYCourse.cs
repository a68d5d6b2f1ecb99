using UnityEngine;

/// <summary>
/// Shows and hides the course view panel.
/// </summary>
public class UIBCYCourse : MonoBehaviour {

	public GameObject holder;
	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	public void ShowCourseView()
	{
		holder.SetActive(true);
	}

	public void CloseCourseView()
	{
		holder.SetActive(false);
	}

}
