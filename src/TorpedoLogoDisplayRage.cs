using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The logo of one torpedo; a click hands its TorpedoInfo (GameDatabase's) to the Init callback.
/// </summary>
public class TorpedoLogoDisplayRage : MonoBehaviour
{
    public TorpedoType type;

    public Button button;

    public void Init(Action<TorpedoInfo> onClick)
    {
        button.onClick.AddListener(() => onClick(Array.Find(GameCenter.GD.torpedoInfoes, e => e.type == type)));
    }
}
