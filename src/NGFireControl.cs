/*
 * Turns touches on the battery input area into fire, rotate and torpedo callbacks. Touch-down is
 * filtered by mCanFire, the long-press state, rage fire and the current fish collision. Touch-up
 * clears mTouch and, while control is enabled, goes through ExcuteShotOrAngle, which maps the
 * touch point through GetGPPosition into the fire camera's world space and invokes the callbacks.
 * User-info updates keep the battery indicator's gun list in step with the user's gun level. With
 * the two-position limit enabled, Awake derives fire and turn lines from UI transforms, and the
 * moving sight is shown on rotate and hidden on fire.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void NGFireControlOnFireDelegate (Vector3 pos);
public delegate void NGFireControlOnLockDelegate (string fishId);
public delegate void NGFireControlOnFireTorpedoDelegate (Vector3 pos);
public delegate void NGFireControlOnRatateDelegate (Vector3 pos);

public partial class NGFireControl : MonoBehaviour
{
    public Transform eventTransform;

    public GameObject myTransform;

    public NGFireControlOnFireDelegate mCallBackOnFire;

    public NGFireControlOnLockDelegate mCallBackOnLock;

    public NGFireControlOnRatateDelegate mCallBackOnRotate;

    public NGFireControlOnFireTorpedoDelegate mCallBackOnFireTorpedo;

    public NGBatteryIndiactor batteryIndicator;

    public OtherSetting mOtherSetting;

    public TwoPosLimit mTwoPosLimit;

    public GameObject movingSight;

    bool isTwoPosFire;

    bool mIsAbleToChangeGun;

    bool isEnableControl;

    public bool isTouchUp;

    /// <summary>
    /// Reading this property consumes the auto-fire flag: the first read after isAuthFire is set
    /// returns true and clears it, and later reads return false until it is set again.
    /// </summary>
    bool isSwitchAuthFire {
        get {
            if (mOtherSetting.isAuthFire) {
                mOtherSetting.isAuthFire = false;
                return true;
            }
            return false;
        }
    }

    public void Awake()
    {
        // Each line sits 150 reference pixels above its UI transform, scaled by screen width over
        // 2000; with a width of 1000 the scale is 0.5, so fireLine is the fire transform's y plus
        // 75.
        if (mTwoPosLimit.isEnable) {
            Vector3 position = mTwoPosLimit.uiFireTransform.transform.position;
            Camera camera = mTwoPosLimit.uiFireCamera;
            float globalScale = ScreenAutoMannualLayout.screemSize.x / 2000f;
            mTwoPosLimit.fireLine = position.y + 150f * globalScale;
            position = mTwoPosLimit.uiRotateTransform.transform.position;
            mTwoPosLimit.turnLine = position.y + 150f * globalScale;
        }
        // The sight starts hidden, and only SetMovingLineShow(true) shows it.
        if (movingSight != null) {
            movingSight.SetActive(false);
        }
    }


    void Start()
    {
        // This overwrites the 0.55 default with the temporary screen width over 1280, so a width
        // of 1920 gives 1.5; Awake has already run with the other width and base of 2000.
        globalScale = ScreenAutoMannualLayout.screemSiz_Temp.x / 1280f;
        isEnableControl = true;
        Init();
        // Fills the indicator once at start; later refreshes come from the user-info event that
        // InitComponents subscribes to.
        UpdateGunList(null);
    }

   


    private void Init()
    {
        InitComponents();
        InitButtonClick();
    }

    void InitComponents()
    {
        mIsAbleToChangeGun = batteryIndicator != null;
        UserInfoUpdateManager
            .GetInstance().userInfoUpdateEvent += UpdateGunList;
    }

    NGUpgrdeWindow openWindowBattery;

    void UpdateGunList(object sender)
    {
        if (mIsAbleToChangeGun) {
            List<GunValueInfo> gunList = DataMgrGun.GetInstance().gunList;
            int now = UserManager.GetInstance().myselfUserInfo.groove;
            int lv = UserManager.GetInstance().myselfUserInfo.gunlv;

            // With gunlv 3 the indicator gets every entry whose bLevel is below 8, and groove is
            // passed as the value that selects an item.
            batteryIndicator.list = gunList.Where(e => e.bLevel < (lv + 5)).ToArray();  //1到5档
            batteryIndicator.Refresh(now);
        }

    }

    void InitButtonClick()
    {
        // Touch-down does nothing unless mCanFire is set and no long-press switch is active, and
        // it also stays silent during rage fire or while Ray2D reports a fish under the touch.
        EventTriggerListener.Get(eventTransform.gameObject).onTouchDown =
            delegate (UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
                if (!mCanFire) {
                    return;
                }
                if (!UnityTips.IsOnLongPressSwitch()) {
                    if (!NGDataModelManager.GetInstance().isBatteryRageFire && Ray2D.collisionFish == null) {
                        OnClickBattery(go, eventData);
                    }
                }

            };
        EventTriggerListener.Get(eventTransform.gameObject).onTouchUp =
            delegate (UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
                mTouch = false;
                OnTouchUpBattry(go, eventData);
            };


        EventTriggerListener.Get(eventTransform.gameObject).onTouchMove =
            delegate (UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
            {
            };

    }

    /// <summary>
    /// Only the Using status enables control; any other BetButtonStatus turns touch handling off
    /// until Using arrives again.
    /// </summary>
    public void RefreshEnablefire(BetButtonStatus status)
    {
        if (status == BetButtonStatus.Using) {
            isEnableControl = true;
        } else {
            isEnableControl = false;
        }
    }

    public bool mTouch;

    void OnClickBattery(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isEnableControl)
        { 
            return;
        }
        mTouch = false;
    }

    public float globalScale = 0.55f;

    void OnTouchUpBattry(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isEnableControl) {
            return;
        }
        ExcuteShotOrAngle(eventData);
    }

    void ExcuteShotOrAngle(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Vector3 pos = eventData.pointerCurrentRaycast.worldPosition;
        // Because the condition contains 1 == 1, this branch is taken on every call, so every
        // enabled touch-up fires and clears isTouchUp.
        if (NGDataModelManager.GetInstance().isBatteryRageFire || 1 == 1) {
            ExcuteShoot(pos);
            isTouchUp = false;
        } else {
            if (mCanFire) {
                if (mTwoPosLimit.isEnable) {
                    if (pos.y > mTwoPosLimit.fireLine) {
                        ExcuteShoot(pos);
                        if (isTouchUp) {
                            isTouchUp = false;
                        }
                    } else if (pos.y <= mTwoPosLimit.fireLine && pos.y > mTwoPosLimit.turnLine) {
                        if (isSwitchAuthFire) {
                            isTouchUp = true;
                            ExcuteShoot (pos);
                        } else {
                            ExcuteShotAngle (pos);
                        }

                    } else {
                        ExcuteShotAngle(pos);
                    }
                } else {
                    ExcuteShotAngle(pos);
                }
            }
        }
    }

    void ExcuteShoot(Vector3 pos)
    {
        // Firing re-enables the battery changes that ExcuteShotAngle disables, and it hides the
        // sight before the callbacks run.
        NGDataModelManager.GetInstance().EnableChangeBattery();
        SetMovingLineShow(false);
        ExcuteBatteryShootHandle(pos);
        // The torpedo callback receives the raw touch position, while the fire callback receives
        // the converted one.
        ExcuteBatteryShootHandleTorpedo(pos);
    }


    void ExcuteShotAngle(Vector3 pos)
    {

        NGDataModelManager.GetInstance().DisableChangeBattery();

        SetMovingLineShow(true);
        ExcuteBatteryShootHandleRotate(pos);
    }

    void ExcuteBatteryShootHandle(Vector3 pos)
    {
        if (mCallBackOnFire != null) {
            Vector3 _pos = GetGPPosition(pos, mTwoPosLimit.uiFireTransform, mTwoPosLimit.uiFireCamera);
            mCallBackOnFire(_pos);
        }
    }

    void ExcuteBatteryShootHandleRotate(Vector3 pos)
    {
        if (mCallBackOnRotate != null) {
            Vector3 _pos = GetGPPosition(pos, mTwoPosLimit.uiRotateTransform, mTwoPosLimit.uiRotateCamera);
            mCallBackOnRotate(_pos);
        }
    }

    void ExcuteBatteryShootHandleTorpedo(Vector3 pos)
    {
        if (mCallBackOnFireTorpedo != null) {
            mCallBackOnFireTorpedo(pos);
        }
    }

    private Vector3 GetGPPosition(Vector3 pos, Transform t, Camera c)
    {
        // Maps the point into t's local space, divides it by a 2554 by 1440 reference size, scales
        // it to screen pixels at depth 8 and unprojects it with camera c; a local x of 1277 on a
        // 1920-wide screen becomes screen x 960.
        Vector3 res = t.InverseTransformPoint(pos);
        Vector3 temp = new Vector3(res.x / 2554f, res.y / 1440f, res.z);
        Vector3 screen = new Vector3(temp.x * Screen.width, temp.y * Screen.height, 8f);
        Vector3 world = c.ScreenToWorldPoint(screen);
        return world;
    }
       
    void SetMovingLineShow(bool isEnable)
    {
        // Does nothing without the two-position limit or a sight object; otherwise the sight and
        // uiMovingLine are switched together.
        if (!mTwoPosLimit.isEnable) {
            return;
        }
        if (movingSight == null) {
            return;
        }

        if (isEnable) {
            movingSight.SetActive(true);
        } else {
            movingSight.SetActive(false);
        }
        mTwoPosLimit.uiMovingLine.SetActive(isEnable);

    }



}
