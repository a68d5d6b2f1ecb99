/*
 * Lets the player move from the game to a course page given by a URL. Start registers for both
 * course message types and, when GameCenter says the course is needed, shows the course view at
 * once with GameCenter's URL. A bcy_course reply replaces the URL and shows the view. A
 * bcy_course_active reply returns to the login scene, opens the stored URL and closes the view.
 */
using UnityEngine;
using System.Collections;

public class PostOfficeClientForBCYCourse : PostOfficeClient {

    private PostOffice POST;

    private string url;

    private UIBCYCourse uiBCY;

	// Use this for initialization
	void Start () {
        uiBCY = GetComponent<UIBCYCourse>();
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("bcy_course", this);
        POST.RegistPostOfficeClient("bcy_course_active", this);
        if (GameCenter.IsNeedBCYCourse)
        {
            url = GameCenter.BCYCourseUrl;
            uiBCY.ShowCourseView();
        }
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "bcy_course":
                onMsgBCYCourse(msg);
                break;
            case "bcy_course_active":
                onMsgBCYCourseActive(msg);
                break;
        }
    }

    private void onMsgBCYCourse(Hashtable msg)
    {
        // A reply without a url gives an empty string, and the view is then left as it is.
        url = getHashtableValue(msg, "url", string.Empty);
        if (!string.IsNullOrEmpty(url))
        {
            uiBCY.ShowCourseView();
        }    
    }

    private void onMsgBCYCourseActive(Hashtable msg)
    {
        GameCenter.GotoLoginScene(true);
        Application.OpenURL(url);
        uiBCY.CloseCourseView();
    }

    public void GotoBCYCourse()
    {
        POST.MsgOut(NetMessageType.BCYCourse);
    }
}
