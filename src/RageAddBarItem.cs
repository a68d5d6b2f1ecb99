using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill of the rage add bar: a click hands its controller to mCallBackOnClick.
/// </summary>
public class RageAddBarItem : MonoBehaviour
{
    public Action<RageController> mCallBackOnClick;

    public RageController controller;

    public Button button;

    public GameObject backButton;

    void Start()
    {
        button.onClick.AddListener(() =>
            {
                if (mCallBackOnClick != null) mCallBackOnClick(controller);
            });
    }
}
