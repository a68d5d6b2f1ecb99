/*
 * Counterpart of NGFireControl. Touch-down hides the main popup button, and touch-up, while
 * control is enabled, fires at the touched point after GetGPPosition maps it, setting ableToFire
 * and calling the fire callback. The battery indicator's gun list follows user-info updates.
 * Unlike NGFireControl, Awake computes no fire or turn lines, the moving sight is switched without
 * the two-position check, and the torpedo step is skipped while
 * PKNetMessagehandlerManager.IsPossess() is true. Rage and battery-change state come from
 * NGDataModelManager.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public delegate void PKFireControlOnFireDelegate(Vector3 pos);

public delegate void PKFireControlOnLockDelegate(string fishId);

public delegate void PKFireControlOnFireTorpedoDelegate(Vector3 pos);

public delegate void PKFireControlOnRatateDelegate(Vector3 pos);

public partial class PKFireControl : MonoBehaviour
{
    public Transform eventTransform;

    public GameObject myTransform;

    public PKFireControlOnFireDelegate mCallBackOnFire;

    public PKFireControlOnLockDelegate mCallBackOnLock;

    public PKFireControlOnRatateDelegate mCallBackOnRotate;

    public PKFireControlOnFireTorpedoDelegate mCallBackOnFireTorpedo;

    public PKBatteryIndiactor batteryIndicator;

    public OtherSetting mOtherSetting;

    public TwoPosLimit mTwoPosLimit;

    public GameObject movingSight;

    bool isTwoPosFire;

    bool mIsAbleToChangeGun;

    bool isEnableControl;

    public bool isTouchUp;

    public bool ableToFire;


    /// <summary>
    /// Reading this property consumes isAuthFire: it returns true once after the flag is set, then
    /// false until the flag is set again.
    /// </summary>
    bool isSwitchAuthFire
    {
        get
        {
            if (mOtherSetting.isAuthFire)
            {
                mOtherSetting.isAuthFire = false;
                return true;
            }
            return false;
        }
    }

    public void Awake()
    {

    }


    void Start()
    {
        // This replaces the 0.55 default with the temporary screen width over 1280, so a width of
        // 640 gives 0.5.
        globalScale = ScreenAutoMannualLayout.screemSiz_Temp.x / 1280f;
        isEnableControl = true;
        Init();
        UpdateGunList(null);
    }

    private void Init()
    {
        InitComponents();
        InitButtonClick();
    }

    void InitComponents()
    {
        // Without an assigned indicator, UpdateGunList never pushes a gun list.
        mIsAbleToChangeGun = batteryIndicator != null;
        UserInfoUpdateManager.GetInstance().userInfoUpdateEvent += UpdateGunList;
    }

    void UpdateGunList(object sender)
    {
        if(mIsAbleToChangeGun)
        {
            List<GunValueInfo> gunList = DataMgrGun.GetInstance().gunList;
            int now = UserManager.GetInstance().myselfUserInfo.groove; 
            int lv = UserManager.GetInstance().myselfUserInfo.gunlv;

            // With gunlv 4, every entry whose bLevel is below 9 is passed on, and groove selects
            // the item.
            batteryIndicator.list = gunList.Where(e=>e.bLevel < (lv + 5) ).ToArray();  //1到5档
            batteryIndicator.Refresh(now);
        }

    }

    void InitButtonClick()
    {
        // Touch-down here is skipped only during a long-press switch; rage fire and fish collision
        // are not checked.
        EventTriggerListener.Get(eventTransform.gameObject).onTouchDown =
            delegate(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
                if (!UnityTips.IsOnLongPressSwitch()) 
                {
                    OnClickBattery(go, eventData);
                }
            };

        EventTriggerListener.Get(eventTransform.gameObject).onTouchUp =
            delegate (GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
                mTouch = false;
                OnTouchUpBattry(go, eventData);
            };


        EventTriggerListener.Get(eventTransform.gameObject).onTouchMove =
            delegate(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
            };

    }

    /// <summary>
    /// Only Using enables touches; any other status disables both touch-down and touch-up handling.
    /// </summary>
    public void RefreshEnablefire(BetButtonStatus status) {
        if (status == BetButtonStatus.Using) {
            isEnableControl = true;
        } else {
            isEnableControl = false;
        }
    }

    public bool mTouch;

    void OnClickBattery(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isEnableControl) {
            return;
        }
        mTouch = false;
        // When enabled, touch-down also hides the main popup button and resets the info button
        // type.
        PopupWindowManager.GetInstance().HideMainButton ();
        PopupWindowManager.GetInstance().InitInfoButtonType();
    }

    void OnTouchUpBattry(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isEnableControl) {
            return;
        }
        ExcuteShotOrAngle(eventData);
    }

    public float globalScale = 0.55f;

    void SetMovingLineShow(bool isEnable)
    {
        // There is no two-position check here: whenever the sight exists, it follows isEnable.
        if(movingSight == null)
        {
            return;
        }
        movingSight.SetActive(isEnable);
    }

    void ExcuteShotOrAngle(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Vector3 pos = eventData.pointerCurrentRaycast.worldPosition;
        // Because the condition contains 1 == 1, this branch runs on every call, so each enabled
        // touch-up fires and clears isTouchUp.
        if (NGDataModelManager.GetInstance().isBatteryRageFire || 1 == 1)
        {
            ExcuteShoot(pos);
            isTouchUp = false;
        }
        else
        {
            if (mCanFire)
            {
                if (mTwoPosLimit.isEnable)
                {
                    if (pos.y > mTwoPosLimit.fireLine)
                    {
                        ExcuteShoot(pos);
                        if (isTouchUp)
                        {
                            isTouchUp = false;
                        }
                    }
                    else if (pos.y <= mTwoPosLimit.fireLine
                        && 
                        pos.y > mTwoPosLimit.turnLine)
                    {
                        if (isSwitchAuthFire) {
                            isTouchUp = true;
                            ExcuteShoot (pos);
                        } else {
                            ExcuteShotAngle (pos);
                        }
                    }
                    else
                    {
                        ExcuteShotAngle(pos);
                    }
                }
                else
                {
                    ExcuteShotAngle(pos);
                }
            }
        }
    }

    void ExcuteShoot(Vector3 pos)
    {
        NGDataModelManager.GetInstance().EnableChangeBattery();
        SetMovingLineShow(false);
        ExcuteBatteryShootHandle(pos);
        // The torpedo step runs only when IsPossess() returns false.
        if (PKNetMessagehandlerManager.IsPossess() == false)
        {
            ExcuteBatteryShootHandleTorpedo(pos);
        }
    }


    void ExcuteShotAngle(Vector3 pos)
    {
        NGDataModelManager.GetInstance().DisableChangeBattery();

        SetMovingLineShow(true);
        ExcuteBatteryShootHandleRotate(pos);
    }

    void ExcuteBatteryShootHandle(Vector3 pos)
    {
        // ableToFire is set before the callback check, so it becomes true even when no fire
        // callback is set.
        ableToFire = true;

        if (mCallBackOnFire != null)
        {
            Vector3 _pos = GetGPPosition(pos, mTwoPosLimit.uiFireTransform, mTwoPosLimit.uiFireCamera);
            mCallBackOnFire(_pos);
        }
    }


    void ExcuteBatteryShootHandleRotate(Vector3 pos)
    {
        if (mCallBackOnRotate != null)
        {
            Vector3 _pos = GetGPPosition(pos, mTwoPosLimit.uiRotateTransform, mTwoPosLimit.uiRotateCamera);
            mCallBackOnRotate(_pos);
        }
    }

    void ExcuteBatteryShootHandleTorpedo(Vector3 pos)
    {
    }

    private Vector3 GetGPPosition(Vector3 pos, Transform t, Camera c)
    {
        // The same mapping as in NGFireControl: the local point over a 2554 by 1440 reference,
        // scaled to screen pixels at depth 8, then unprojected with c; a local y of 720 on a
        // 1080-tall screen gives screen y 540.
        Vector3 res = t.InverseTransformPoint(pos);
        Vector3 temp = new Vector3(res.x / 2554f, res.y / 1440f, res.z);
        Vector3 screen = new Vector3(temp.x * Screen.width, temp.y * Screen.height, 8f);
        Vector3 world = c.ScreenToWorldPoint(screen);
        return world;
    }
}
