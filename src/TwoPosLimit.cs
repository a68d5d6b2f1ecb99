using UnityEngine;

/// <summary>
/// Two-line touch layout: a touch above fireLine fires, one below turnLine only turns the battery.
/// The lines are world heights set from the fire and turn anchors.
/// </summary>
[System.Serializable]
public class TwoPosLimit
{
    public bool isEnable;
    public Transform uiFireTransform;
    public Camera uiFireCamera;
    public Transform uiRotateTransform;
    public Camera uiRotateCamera;
    public GameObject uiMovingLine;
    public float fireLine;
    public float turnLine;
}
