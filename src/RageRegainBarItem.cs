using System;
using UnityEngine;

/// <summary>
/// The rage regain bar; a change of status is handed to mOnChangeStatus.
/// </summary>
public class RageRegainBarItem : MonoBehaviour
{
    public Action<BetButtonStatus> mOnChangeStatus;

    BetButtonStatus mStatus;

    public BetButtonStatus status
    {
        get { return mStatus; }
        set
        {
            mStatus = value;
            if (mOnChangeStatus != null) mOnChangeStatus(value);
        }
    }
}
