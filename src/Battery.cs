/*
 * Drives one seat's cannon in a multi-seat shooting game. Awake registers the component with
 * GameCenter under registIndex, and OnInit supplies the callbacks that decide gun-value changes
 * and which fish the seat has locked. OnUserJoin fills the seat from a UserData and builds the
 * gun; OnUserLeft returns it to the empty "waiting" look. Start calls OnUserLeft, so every seat
 * begins empty. While a user is seated, Update polls the locked fish, the help-coin offer and rage
 * state. OnFire aims the muzzle, pulls bullets from GameCenter's pool and, for some battery types,
 * schedules two delayed follow-up shots keyed by this seat's action ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Battery : MonoBehaviour {
    /// <summary>
    /// Upper bound, in degrees either side of straight ahead, for the angle returned by
    /// caculateBatteryDirection.
    /// </summary>
    [HideInInspector]
    public float maxAngle = 90;
    /// <summary>
    /// Seat index of the joined user, compared with GameCenter.ShipNowUserIndex to find the local
    /// player and to pick the angle rules.
    /// </summary>
    [HideInInspector]
    public int shipIndex;
    /// <summary>
    /// Slot this component is registered under. Values above 1 are the slots whose bullets are
    /// flipped and whose hidden position is above the screen.
    /// </summary>
    public int registIndex;
    public Animator gunAnimator;
    [HideInInspector]
    public bool isInited;
    public UISprite shipBgr;
    public TweenAlpha gunFireTa;
    public event BatteryOnChangeGunValueDelegate _ChangeGunValue;
    public event BatteryOnCheckLockFish _checkLockFish;
    [HideInInspector]
    public Transform bullet;
    [HideInInspector]
    public Transform bulletDiamond;
    [HideInInspector]
    public Transform bulletRage;
    public GameObject waitJoin;
    public GameObject userHolder;
    public GameObject muzzle;
    public GameObject buttonHolder;
    public UILabel coinLabel;
    public UISprite vipTag;
    public UILabel gunValueLabel;
    public GameObject rageEffect;
    public ParticleSystem changeGunEffect;
    public GameObject ratioHolder;
    public UILabel gunRatioLable;
    public GameObject deskTag;
    public GameObject chatHolder;
    public UISprite chatBgr;
    public UILabel chatLabel;
    public GameObject relifeHolder;
    public UILabel relifeCountLabel;
    public GameObject diamondBulletEffect;
    public UIBingo bingo;
    [HideInInspector]
    public BatteryInfo nowBatteryInfo;
    [HideInInspector]
    public WeaponInfo nowWeaponInfo;

    //锁定鱼 以及相关后续方法
    [HideInInspector]
    public FishControl lockFish;
    [HideInInspector]
    public bool isLockFish;
    public LockBarControl lockBarControl;

    //检测炮倍  狂暴模式
    [HideInInspector]
    public bool nowRageState;

    [HideInInspector]
    public bool gameReadyToPlay;
    /// <summary>
    /// Only assigned in OnUserJoin, so Update, firing and gun changes depend on a user having
    /// joined first.
    /// </summary>
    [HideInInspector]
    public UserData userDate;
    [HideInInspector]
    public bool isSelfMainUser;
    [HideInInspector]
    public bool IsUserCanGetHelpCoin;

    public UIUserCard userCard;
    public UIBatterySwitch batterySwitch;

    /// <summary>
    /// Keys for the two delayed shots of the speed gun and cannon. Both battery types share these
    /// keys.
    /// </summary>
    public string myUserFireDelayActionId_1;
    public string myUserFireDelayActionId_2;

    void Awake()
    {
        GameCenter.RegistBattery(registIndex, this);
    }
    
    void Start ()
    {
	    // Starts the seat in the empty state. This also parks userHolder off-screen, so the tween
	    // in OnUserJoin slides it in.
	    OnUserLeft();
        // The ids include registIndex, so each seat's delayed shots have their own keys and can be
        // cancelled separately.
        myUserFireDelayActionId_1 = GameConstant.ACTION_ID_FOR_BATTERY_FIRE + registIndex + "_1";
        myUserFireDelayActionId_2 = GameConstant.ACTION_ID_FOR_BATTERY_FIRE + registIndex + "_2";
    }

    void OnDestroy()
    {
        // Cancels any pending delayed shot so its closure does not run against this battery after
        // it is destroyed.
        GameCenter.TIMER.CancelCoroutineJob(myUserFireDelayActionId_1);
        GameCenter.TIMER.CancelCoroutineJob(myUserFireDelayActionId_2);
    }
    
    public virtual void OnInit(BatteryOnChangeGunValueDelegate changeGunValue, BatteryOnCheckLockFish checkLockFish)
    {
        isInited = true;
        _ChangeGunValue = changeGunValue;
        _checkLockFish = checkLockFish;
    }

    //检测锁定的鱼
    public void checkLockBar()
    {
        // _checkLockFish is only assigned by OnInit, and gameReadyToPlay is only true between
        // OnUserJoin and OnUserLeft. Both guards are needed before the delegate is invoked.
        if (isInited && gameReadyToPlay)
        {
            isLockFish = _checkLockFish(registIndex, out lockFish);
            if (isLockFish)
            {
                // When the callback reports a lock, lockFish is dereferenced, so the delegate must
                // return a non-null fish whenever it returns true.
                Vector3 lockFishPos = lockFish.MainBoxCollider.bounds.center;
                // The fish's world position goes through the main camera to screen space, because
                // caculateBatteryDirection compares screen points.
                Vector2 touchPos = Camera.main.WorldToScreenPoint (lockFishPos);
                muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(touchPos));
                lockBarControl.setLockFish(lockFish);
            }
            else
            {
                lockBarControl.setLockFish(null);
            }
        }
    }

    public void checkHelpCoin()
    {
        if(relifeHolder != null && isSelfMainUser)
        {
            // The cached flag makes the UI refresh only when GameCenter's flag flips. A change in
            // the help-coin count alone does not update the label.
            if (IsUserCanGetHelpCoin != GameCenter.IsUserCanGetHelpCoin)
            {
                IsUserCanGetHelpCoin = GameCenter.IsUserCanGetHelpCoin;
                relifeHolder.SetActive(GameCenter.IsUserCanGetHelpCoin);
                relifeCountLabel.text = GameCenter.NowUserHelpCoinCount.ToString();
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        checkLockBar();
        checkHelpCoin();

        // userHolder is only active after OnUserJoin has set userDate, which keeps the rage read
        // from touching a null user.
        if (userHolder.activeSelf)
        {
            OnRageState(userDate.rage);
        }
    }

    public virtual void OnUserJoin(UserData user, int index)
    {
        // Scene-wide switches: rage on keeps the rage effect showing permanently (OnRageState then
        // leaves it alone), and diamond on makes OnSetBattery choose diamond bullets.
        rageEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isRageOn);
        diamondBulletEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isDiamondOn);
        
        shipIndex = index;
        isSelfMainUser = shipIndex == GameCenter.ShipNowUserIndex;
        userDate = user;
        
        waitJoin.SetActive(false);
        userHolder.SetActive(true);
        TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);

        gunValueLabel.text = user.nowGunValue.ToString();
        gunValueLabel.color = Color.white;

        // Must run after userDate is set, because OnSetBattery reads userDate.nowGunValue to pick
        // the weapon.
        OnSetBattery(user.batteryInfo);

        coinLabel.text = user.coin.ToString();
        vipTag.spriteName = "VIP" + user.vipLevel;

        // The local player owns slot 0 when seated at index 0 or 2, and slot 1 when at 1 or 3.
        // Only that slot gets the buttons, the own-ship sprite, the desk tag hidden after 3
        // seconds, and the ratio tag. For example, gunRatio 3 shows "x3", while gunRatio 1 hides
        // the tag.
        if ((GameCenter.ShipNowUserIndex == 0 || GameCenter.ShipNowUserIndex == 2)
            && registIndex == 0)
        {
            buttonHolder.SetActive(true);
            shipBgr.spriteName = "Usership1";
            deskTag.SetActive(true);
            StartCoroutine(hideDeskTag());

            ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
            gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;

        }
        else if ((GameCenter.ShipNowUserIndex == 1 || GameCenter.ShipNowUserIndex == 3)
            && registIndex == 1)
        {
            buttonHolder.SetActive(true);
            shipBgr.spriteName = "Usership1";
            deskTag.SetActive(true);
            StartCoroutine(hideDeskTag());

            ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
            gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;
        }
        else
        {
            buttonHolder.SetActive(false);
            shipBgr.spriteName = "Usership2";
        }

		UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;
        shipBgr.MakePixelPerfect();

        // Enables the per-frame lock check in checkLockBar.
        gameReadyToPlay = true;
    }

    public virtual void OnUserLeft()
    {
		HideUserCard ();
        waitJoin.SetActive(true);
        userHolder.SetActive(false);
        // Parks the user panel 280 units above (slots 2 and 3) or below (slots 0 and 1) its final
        // place, ready for the slide-in on join.
        userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);
        rageEffect.SetActive(false);
        bingo.closeBingo();
        if(deskTag != null)
        {
            StopCoroutine("hideDeskTag");
            deskTag.SetActive(false);
        }
       
        if(gunRatioLable != null)
        {
            ratioHolder.SetActive(false);
            gunRatioLable.text = string.Empty;
        }
        diamondBulletEffect.SetActive(false);

        gameReadyToPlay = false;
    }

    /// <summary>
    /// A null fish is ignored, and isLockFish is left unchanged.
    /// </summary>
    public void OnLockFish(FishControl fish)
    {
        if (fish != null)
        {
            lockFish = fish;
            lockBarControl.setLockFish(fish);
        }
    }

    public void OnRageState(bool onRage)
    {
        //检测开关
        if (GameCenter.NowSceneBatteryEffectInfo.isRageOn)
        {
            // With scene rage on, the effect stays as OnUserJoin set it and the label colour is
            // not touched.
            return;
        }
        gunValueLabel.color = onRage ? Color.red : Color.white;
        rageEffect.SetActive(onRage);
    }

    public virtual void OnSetGunValue(int value, bool playEffect = true)
    {
        // The weapon comes from the user's stored gun value, while the label shows the value
        // passed in. ChangeBattery only rebuilds the gun if the weapon differs.
        WeaponInfo info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(userDate.nowGunValue));
        ChangeBattery(info);
        gunValueLabel.text = value.ToString();
        if (playEffect && isSelfMainUser && !changeGunEffect.isPlaying)
        {
            iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2, "time", 0.15f, 
                "easetype",iTween.EaseType.linear));
            changeGunEffect.Play();
        }
    }

    public virtual void OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null)
    {
        // Started and stopped by name, so a new shot restarts the recoil animation instead of
        // stacking a second one.
        StopCoroutine("fireAnimation_0");
        StartCoroutine("fireAnimation_0");
        // Aims at the given screen point, or at the locked fish's current screen position when one
        // is passed.
        float angel;
        if (_lockFish == null)
            angel = caculateBatteryDirection(pos);
        else
        {
            Vector3 lockFishPos = _lockFish.MainBoxCollider.bounds.center;

            Vector2 touchPos = Camera.main.WorldToScreenPoint(lockFishPos);
            angel = caculateBatteryDirection(touchPos);
        }
       
        muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
        createBullet(angel, _lockFish != null, _lockFish, bulletId);

        //假如是三联装 则还要产生两发子弹
        if(nowBatteryInfo.index == 1)
        {
            // Triple gun: two extra bullets at plus and minus 15 degrees, using ids 1 and 2 of the
            // triple-id set and the side muzzle offsets.
            string[] bulletIds = GameCenter.GetTripleBulletId(bulletId);
            createBullet(angel + 15, _lockFish != null, _lockFish, bulletIds[1], 1);
            createBullet(angel - 15, _lockFish != null, _lockFish, bulletIds[2], 2);
        }
        //假如是速射炮 则延时发出两发 分别延迟1/3和2/3个射击间隔
        else if(nowBatteryInfo.index == 2)
        {
            string[] bulletIds = GameCenter.GetSpeedGunBulletId(bulletId);
            // The delay is a third of the fire interval. With a fireRate of 2 shots per second,
            // the follow-ups fire at about 0.167 s and 0.333 s.
            GameCenter.TIMER.StartCoroutineJob(1.0f / nowBatteryInfo.fireRate / 3, () =>
            {
                // The closure re-aims at fire time because the locked fish may have moved. It
                // writes to the captured angel variable.
                if (_lockFish == null)
                    angel = caculateBatteryDirection(pos);
                else
                {
                    Vector3 lockFishPos = _lockFish.MainBoxCollider.bounds.center;
                    
                    Vector2 touchPos = Camera.main.WorldToScreenPoint(lockFishPos);
                    angel = caculateBatteryDirection(touchPos);
                }

                muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
                createBullet(angel, _lockFish != null, _lockFish, bulletIds[1]);
            }, myUserFireDelayActionId_1);

            GameCenter.TIMER.StartCoroutineJob(2.0f / nowBatteryInfo.fireRate / 3, () =>
            {
                if (_lockFish == null)
                    angel = caculateBatteryDirection(pos);
                else
                {
                    Vector3 lockFishPos = _lockFish.MainBoxCollider.bounds.center;

                    Vector2 touchPos = Camera.main.WorldToScreenPoint(lockFishPos);
                    angel = caculateBatteryDirection(touchPos);
                }

                muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
                createBullet(angel, _lockFish != null, _lockFish, bulletIds[2]);
            }, myUserFireDelayActionId_2);

        }
        //假如是加农炮 则延时发出两发 分别延迟1/3和2/3个射击间隔
        else if (nowBatteryInfo.index == 3)
        {
            string[] bulletIds = GameCenter.GetCannonGunBulletId(bulletId);
            GameCenter.TIMER.StartCoroutineJob(1.0f / nowBatteryInfo.fireRate / 3, () =>
            {
                if (_lockFish == null)
                    angel = caculateBatteryDirection(pos);
                else
                {
                    Vector3 lockFishPos = _lockFish.MainBoxCollider.bounds.center;

                    Vector2 touchPos = Camera.main.WorldToScreenPoint(lockFishPos);
                    angel = caculateBatteryDirection(touchPos);
                }

                muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
                createBullet(angel, _lockFish != null, _lockFish, bulletIds[1]);
            }, myUserFireDelayActionId_1);

            GameCenter.TIMER.StartCoroutineJob(2.0f / nowBatteryInfo.fireRate / 3, () =>
            {
                if (_lockFish == null)
                    angel = caculateBatteryDirection(pos);
                else
                {
                    Vector3 lockFishPos = _lockFish.MainBoxCollider.bounds.center;

                    Vector2 touchPos = Camera.main.WorldToScreenPoint(lockFishPos);
                    angel = caculateBatteryDirection(touchPos);
                }

                muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
                createBullet(angel, _lockFish != null, _lockFish, bulletIds[2]);
            }, myUserFireDelayActionId_2);

        }

        // Refreshes the gun with playEffect false, so normal firing does not replay the change-gun
        // effect.
        OnSetGunValue(gunValue, false);

        if(isSelfMainUser)
            SoundManager.getInstance().PlayFireSound(nowWeaponInfo.fireSound);
    }

    public void OnRotate(Vector3 pos){

        // While a fish is locked, checkLockBar controls the aim, so free rotation is ignored.
        if (lockFish == null)
        {
            muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(pos));
        }
    }

    public void OnChat(string desc)
    {
        chatHolder.SetActive(true);
        chatLabel.text = desc;
        iTween.ScaleFrom(chatHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f,
               "easetype", iTween.EaseType.easeOutBack));

        // This stops every coroutine on this component, including any running fire animation or
        // desk-tag timer, before restarting the 6-second chat hide.
        StopAllCoroutines();
        StartCoroutine(hideChat());

    }

    IEnumerator hideChat()
    {
        yield return new WaitForSeconds(6);
        chatHolder.SetActive(false);
    }

    public virtual void OnCoinChange(int coin)
    {
        coinLabel.text = coin.ToString();
    }

    public void OnSetBattery(BatteryInfo battery)
    {
        nowBatteryInfo = battery;
        WeaponInfo info = GameCenter.GD.GetWeaponInfo(battery.GetWeaponInfoId(userDate.nowGunValue));
        nowWeaponInfo = info;
        if(gunAnimator != null)
        {
            // The old gun model is destroyed before the new prefab is created under the muzzle, so
            // only one gun model exists at a time.
            Destroy(gunAnimator.gameObject);
        }
        gunAnimator = Instantiate(info.prefab).GetComponent<Animator>();
        gunAnimator.transform.parent = muzzle.transform;
        gunAnimator.transform.localEulerAngles = Vector3.zero;
        gunAnimator.transform.localScale = Vector3.one;
        gunAnimator.transform.localPosition = info.startPos;
        // With the diamond effect active, both the normal and rage slots use the diamond bullet.
        bullet = diamondBulletEffect.activeSelf ?  info.diamondBullet : info.bullet;
        bulletRage = diamondBulletEffect.activeSelf ? info.diamondBullet : info.rageBullet;

        if (isSelfMainUser && !changeGunEffect.isPlaying)
        {
            iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 3, "time", 0.15f,
             "easetype", iTween.EaseType.linear));
            changeGunEffect.Play();
        }
    }

    public void ChangeBattery(WeaponInfo info)
    {
        // Weapons are compared by reference, so the model is rebuilt only when a different
        // WeaponInfo is returned. This path sets the normal and rage bullets.
        if (nowWeaponInfo != info)
        {
            nowWeaponInfo = info;
            if (gunAnimator != null)
            {
                Destroy(gunAnimator.gameObject);
            }
            gunAnimator = Instantiate(info.prefab).GetComponent<Animator>();
            gunAnimator.transform.parent = muzzle.transform;
            gunAnimator.transform.localEulerAngles = Vector3.zero;
            gunAnimator.transform.localScale = Vector3.one;
            gunAnimator.transform.localPosition = info.startPos;
            bullet = info.bullet;
            bulletRage = info.rageBullet;
            
            if(isSelfMainUser && !changeGunEffect.isPlaying)
            {
                iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2, "time", 0.15f,
                 "easetype", iTween.EaseType.linear));
                changeGunEffect.Play();
            }
        }
    }

    public void changeGunValue(bool isPlus)
    {
        // Seeded with the current value. If a callback is present, its out parameter overwrites
        // the value. If no callback is set, the change is applied with the unchanged current
        // value.
        int value = GameCenter.NowUser.nowGunValue;
        bool canChange = _ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue(isPlus, out value));
        if (canChange)
        {
            WeaponInfo info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(value));
            ChangeBattery(info);
            gunValueLabel.text = value.ToString();
            
            if(isSelfMainUser && !changeGunEffect.isPlaying)
            {
                iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2, "time", 0.15f,
                 "easetype", iTween.EaseType.linear));
                changeGunEffect.Play();
            }
        }

    }

    public void AddGunValue()
    {
        changeGunValue(true);
    }

    public void MinusGunValue()
    {
        changeGunValue(false);
    }

    //发射子弹相关方法
    private void createBullet(float angel, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0)
    {
       // A rage user fires bulletRage; otherwise the normal bullet is used. Both come from
       // GameCenter's bullet pool.
       Transform b = GameCenter.GetFromtoPool(SystemPoolType.BulletPool, userDate.rage ? bulletRage : bullet);

        Quaternion qua = new Quaternion();
        //设置 产生子弹 在2D游戏中的 方向 对于敌方炮台 

        Vector3 pos = Vector3.up;
        // Direction is "up" rotated by the angle. At 30 degrees, up becomes about (-0.5, 0.87).
        // Top slots negate it to about (0.5, -0.87) and turn the sprite 180 degrees more.
        b.localEulerAngles = new Vector3(0, 0, angel);
        if (registIndex > 1)
        {
            pos = -pos;
            b.localEulerAngles = new Vector3(0, 0, angel + 180f);
        }
        qua.eulerAngles = new Vector3(0, 0, angel);
        pos = qua * pos;
        b.position = caculateBulletStartPos(bulletIndex);
        // The bullet receives its speed and net size from the user's weapon, plus GameCenter
        // callbacks for net hits, screen checks and pooling, so its hits come back through
        // bulletHitFish.
        b.GetComponent<BulletControl>().init(
            pos.normalized, userDate.nowWeapon.speed, isLock, _lockFish, bulletId,
                userDate.nowWeapon.netSize, nowBatteryInfo.index,
                GameCenter.FM.GetFishInNet, bulletHitFish, GameCenter.IsInScreen, GameCenter.GetFromtoPool, GameCenter.PutIntoPool);

    }

    //子弹击中鱼时 给GameCenter报告 由其记录
    private void bulletHitFish(string fishId, string bulletId)
    {
        GameCenter.onUserBulletHit(fishId, bulletId, isSelfMainUser);
    }

    private Vector3 caculateBulletStartPos(int bulletIndex)
    {
        //一开始炮弹的生产位置为炮口的处  但是由于炮台计算的逻辑是以射击方向为上
        //由于起点产生于图片的中心  炮台图片的中心点此时距离前端还有一段距离 因此需要修正一下炮弹的起始点  以保证子弹效果正常
        Vector3 startPos;
        // Offsets are in the muzzle's local space. The centre shot sits at firePos on the axis;
        // side shots (index 1 and 2) sit 80 units left or right and 20 units further back.
        if (bulletIndex == 0)
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(0, nowWeaponInfo.firePos, 0));
        }
        else if (bulletIndex == 1)
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(-80, nowWeaponInfo.firePos - 20, 0));
        }
        else 
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(80, nowWeaponInfo.firePos - 20, 0));
        }
        // The point is computed in UI-camera space and re-projected through the main camera 20
        // units deeper than its UI depth, so bullets live in the game world.
        Vector3 temPos = UICamera.mainCamera.WorldToScreenPoint(startPos);

        return Camera.main.ScreenToWorldPoint(temPos + Vector3.forward * 20);
    }


    //根据鼠标单击坐标 计算炮台应该旋转多少度 
    public float caculateBatteryDirection(Vector3 touchPos)
    {
        // Compares the touch point with the muzzle's screen position. Atan of dx/dy only covers
        // ±90 degrees and is negated so that a touch to the right turns clockwise. For example,
        // the muzzle at (100,100) and a touch at (200,200) give atan(1) = 45, returned as -45. A
        // dy of 0 gives ±90.
        Vector3 targetPp = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
        float f1 = (touchPos.x - targetPp.x) / (touchPos.y - targetPp.y);
        float f2 = Mathf.Atan(f1);
        float f3 = f2 * 180 / Mathf.PI;
        f3 = -f3;
        // The 180-degree folds handle targets behind the cannon. Seats on the same side as the
        // local player count as behind when the touch is below the muzzle; the other side counts
        // as behind when it is above.
        if (GameCenter.ShipNowUserIndex <= 1)
        {
            if (shipIndex <= 1)
            {
                if (touchPos.y < targetPp.y)
                {
                    if (touchPos.x < targetPp.x)
                    {
                        f3 += 180;
                    }
                    else
                    {
                        f3 -= 180;
                    }
                }
            }
            else
            {
                if (touchPos.y > targetPp.y)
                {
                    if (touchPos.x < targetPp.x)
                    {
                        f3 -= 180;
                    }
                    else
                    {
                        f3 += 180;
                    }
                }
            }
        }
        else
        {
            if (shipIndex > 1)
            {
                if (touchPos.y < targetPp.y)
                {
                    if (touchPos.x < targetPp.x)
                    {
                        f3 += 180;
                    }
                    else
                    {
                        f3 -= 180;
                    }
                }
            }
            else
            {
                if (touchPos.y > targetPp.y)
                {
                    if (touchPos.x < targetPp.x)
                    {
                        f3 -= 180;
                    }
                    else
                    {
                        f3 += 180;
                    }
                }
            }
        }


        //假如发射角度超出某个角度的话 就是最大值
        if (f3 >= maxAngle)
        {
            f3 = maxAngle;
        }
        else if (f3 <= -maxAngle)
        {
            f3 = -maxAngle;
        }

        return f3;
    }

    private void resetFireAnimationToBegin(int index)
    {
        // Flashes the muzzle sprite: the alpha resets to 0, fades to 1 over 0.1 s, and
        // gunFireAnimation fades it back.
        if(gunFireTa != null)
        {
            gunFireTa.value = 0;
            TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1, 0);
            StartCoroutine(gunFireAnimation(gunFireTa));
            
        }

        if (gunAnimator != null)
        {
            // Update(0) applies the restart at once, so the normalizedTime loop in fireAnimation
            // sees the fresh state and not the previous finished one.
            gunAnimator.Play(Animator.StringToHash("Base Layer.fapao"), 0, 0);
            gunAnimator.Update(0);
        }
    }
    
    IEnumerator gunFireAnimation(TweenAlpha ta)
    {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha.Begin(ta.gameObject, 0.1f, 0, 0);
    }

    IEnumerator fireAnimation_0()
    {
        int index = 0;
        resetFireAnimationToBegin(index);
        // Waits until the "fapao" clip has played through once, then returns the gun to its "wait"
        // state.
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));

    }

    /// <summary>
    /// This and the next two coroutines match fireAnimation_0. The index they pass is not read by
    /// resetFireAnimationToBegin.
    /// </summary>
    IEnumerator fireAnimation_1()
    {
        int index = 1;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));

    }

 
    IEnumerator fireAnimation_2()
    {
        int index = 2;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));

    }

    IEnumerator fireAnimation_3()
    {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
    }

    public IEnumerator hideDeskTag()
    {
        yield return new WaitForSeconds(3);
        deskTag.SetActive(false);
    }

	public void ShowUserCard(GameObject go)
	{
		// Each click toggles the user card on or off.
		if (!userCard.holder.activeSelf) 
		{
			userCard.SetUserInfo (userDate);
			userCard.ShowCard ();
		}
		else 
		{
			HideUserCard ();
		}
	}

	public void HideUserCard()
	{
		userCard.HideCard ();
	}

	public void ShowBatterySwitch(GameObject go)
    {
        if(!batterySwitch.holder.activeSelf)
        {
            batterySwitch.ShowBatterySwitch();
        }
        else
        {
            batterySwitch.CloseBatterySwitch();
        }
    }

    public void ShowBingo(int coin, string torpedoId = null)
    {
        bingo.showBingo(coin, torpedoId, false);
    }

    public void OnUserGetHelpCoin()
    {
        // Hides the offer straight away. The cached IsUserCanGetHelpCoin stays unchanged, so
        // checkHelpCoin only shows it again after GameCenter's flag changes.
        GameCenter.onUserGetHelpCoin();
        relifeHolder.SetActive(false);
    }

    public void OnVipChange(int level)
    {
        vipTag.spriteName = "VIP" + level;
    }

    /// <summary>
    /// Empty hooks that subclasses override. On a plain Battery they do nothing.
    /// </summary>
    public virtual void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign)
    { }
    public virtual void ShowTorpedoBingo(int coin,int coinAddon)
    { }
    public virtual void OnUserLevelUp(int level, long exp, IdWithCount[] iwc)
    { }
    public virtual void OnUserLevelProgress(long newExp)
    { }
    public virtual void OnDiamondChange(int diamond)
    { }
}
