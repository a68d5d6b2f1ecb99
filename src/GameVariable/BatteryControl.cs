/*
 * Drives the on-screen seat (battery) for one player and fills it in from UserData. It registers
 * under registIndex in Awake, then starts in the empty-seat state. OnUserJoin sets up either the
 * PVE panel (coins, diamonds, VIP, level) or the PK panel (HP, energy, chosen fish). It decides
 * whether the seat is the local player's, which chooses its ship sprite, buttons and click action.
 * Every frame it mirrors the user's rage and diamond state and, for the local player, the
 * battery-upgrade tip. Coroutines guarded by flags run the upgrade tip and diamond-gun coin popups
 * so that only one copy of each runs.
 */
using UnityEngine;
using System.Collections;
namespace GameVariable
{
    public class BatteryControl : Battery
    {
        public UISprite[] rankFrame;
        public UILabel pkCoinLabel;
        public UILabel diamondLabel, nameLabel;
        public GameObject pkDeskTag;

        public GameObject pvpHolder;
        public UILabel pvpBulletLabel, pvpScoreLabel;
        public UITorpedoBingo torpedoBingo;

        public GameObject batteryUpgradeTip;
        public ParticleSystem batteryUpgradeEff;
        public UILabel batteryUpgradeLabel;
        public UIGrid batteryUpgradeInfoGrid;
        public UILabel batteryUpgradeDiamondLabel, batteryUpgradeCoinLabel;

        public UILevelControl levelControl;
        public UILevelUpEffect levelEffect;

        public UIPKStateControl pkStateControl;
        public ParticleSystem plusHPEffect,minusHPEffect;
        public GameObject lessHpEffect;

        public GameObject pveStateHolder, pkStateHolder, pkDead, waitPKEnd;
        public UILabel pkHPChangeLabel;
        //for diamond gun effect
        public GameObject diamondGunCoinHolder;
        public UILabel diamondGunCoinLabel;
        public GameObject diamondGunGetCoinEffectL, diamondGunGetCoinEffectR;
        public GameObject receiveDiamondGunCoinHolder;
        public UILabel receiveDiamondGunCoinLabel;

        /// <summary>
        /// True while HideDiamondGunGetCoinEffect is running. It blocks a second receive animation,
        /// which lasts up to 1 + 2.5 + 0.3 + 2.7 = 6.5 s.
        /// </summary>
        private bool isReceiveDiamondGunCoin = false;
        //end
        public UISkillBufferControl buffControl;

        /// <summary>
        /// Set when the tip's show coroutine starts and cleared only after an upgrade hides the
        /// tip, so checkNotifySign starts at most one show.
        /// </summary>
        private bool IsUpgradeShowing;

        public UIPrefabSetting prefabSetting;

        void Awake()
        {
            // Registering in Awake lets GameCenter reach this seat by index before any Start runs.
            GameCenter.RegistBattery(registIndex, this);
        }

        // Use this for initialization
        void Start()
        {
            // Starts in the empty-seat layout. The fire action ids include registIndex, so each
            // seat's timer jobs are distinct and OnDestroy can cancel them.
            OnUserLeft();
            myUserFireDelayActionId_1 = GameConstant.ACTION_ID_FOR_BATTERY_FIRE + registIndex + "_1";
            myUserFireDelayActionId_2 = GameConstant.ACTION_ID_FOR_BATTERY_FIRE + registIndex + "_2";
        }

        void OnDestroy()
        {
            GameCenter.TIMER.CancelCoroutineJob(myUserFireDelayActionId_1);
            GameCenter.TIMER.CancelCoroutineJob(myUserFireDelayActionId_2);
        }


        // Update is called once per frame
        void Update()
        {
            checkLockBar();
            checkHelpCoin();
            // Rage and diamond state are read from the user data each frame, and only while the
            // seat is occupied.
            if (userHolder.activeSelf)
            {
                OnRageState(userDate.rage);
                OnDiamondState(userDate.onDiamond);
            }
            if (isSelfMainUser)
            {
                checkNotifySign();
            }
        }
        private void checkNotifySign()
        {
            if (!deskTag.activeSelf)
            {
                // Any mismatch between the tip's visibility and the notify flag schedules one
                // delayed show, which sets the tip to the flag's value after 0.5 s.
                if (batteryUpgradeTip.activeSelf != GameCenter.NowUserNotifySign.notifyBatteryUpgrade && !IsUpgradeShowing)
                {
                    IsUpgradeShowing = true;
                    StartCoroutine("waitBatteryUpgradeShow");
                }

                if (batteryUpgradeTip.activeSelf)
                {
                    // While the tip is visible, its labels are refreshed from the next upgrade
                    // step each frame. The tip hides itself when that step's required gun value
                    // differs from the user's max gun value.
                    var result = GameCenter.GD.GetNextWeaponUpgradeGunInfo(GameCenter.NowUser.maxGunValue);
                    batteryUpgradeLabel.text = result.resultGunValue.ToString();
                    batteryUpgradeDiamondLabel.gameObject.SetActive(result.needDiamond > 0);
                    batteryUpgradeCoinLabel.gameObject.SetActive(result.coinPrize > 0);
                    batteryUpgradeDiamondLabel.text = result.needDiamond.ToString();
                    batteryUpgradeCoinLabel.text = result.coinPrize.ToString();
                    batteryUpgradeTip.SetActive(result.needGunValue == GameCenter.NowUser.maxGunValue);
                    batteryUpgradeInfoGrid.enabled = true;
                }
            }
        }
        IEnumerator waitBatteryUpgradeShow()
        {
            yield return new WaitForSeconds(0.5f);
            batteryUpgradeTip.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
            // Scale is reset to one before ScaleFrom, so the tip grows from a tenth of its size to
            // full size.
            batteryUpgradeTip.transform.localScale = Vector3.one;
            iTween.ScaleFrom(batteryUpgradeTip, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }

        public void OnUserUpgradeBattery()
        {
            GameCenter.onUserUpgradeBattery();
            StartCoroutine("waitUserUpgradeBattery");
        }
        IEnumerator waitUserUpgradeBattery()
        {
            iTween.ScaleTo(batteryUpgradeTip, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
            // Waits out the 0.3 s shrink before hiding the tip and releasing IsUpgradeShowing.
            yield return new WaitForSeconds(0.3f);
            batteryUpgradeTip.SetActive(false);
            IsUpgradeShowing = false;
        }

        #region interface imple

        public override void OnUserJoin(UserData user, int index)
        {
            rageEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isRageOn);
            diamondBulletEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isDiamondOn);
            shipIndex = index;
            // The seat counts as the local player's when its ship index equals
            // GameCenter.ShipNowUserIndex.
            isSelfMainUser = shipIndex == GameCenter.ShipNowUserIndex;
            userDate = user;
            waitJoin.SetActive(false);
            userHolder.SetActive(true);
            // OnUserLeft parks userHolder at y = ±280, so this slides it back to the origin over
            // 0.5 s.
            TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);
            nameLabel.text = user.userNickname;
            gunValueLabel.text = user.nowGunValue.ToString();
            gunValueLabel.color = Color.white;
            OnSetBattery(user.batteryInfo);
            // Every rank frame gets the same sprite, chosen by the user's PK score.
            foreach (UISprite i in rankFrame)
            {
                i.spriteName = GameCenter.GD.GetPKScoreTitleInfo(user.pkScore).titleFrameName;
            }
            pveStateHolder.SetActive(!GameCenter.IsPKGameScene());
            pkStateHolder.SetActive(GameCenter.IsPKGameScene());
            if (!GameCenter.NowSceneInfo.isPKScene)
            {
                coinLabel.text = user.coin.ToString();
                diamondLabel.text = user.diamond.ToString();
                vipTag.spriteName = "VIP" + user.vipLevel.ToString();
                levelControl.OnInit(GameCenter.GD.levelUpgradeInfoes, user.level, user.exp, GameCenter.MaxLevelDefine);
            }
            else
            {
                pkCoinLabel.text = user.coin.ToString();
                pkStateControl.user = user;
                pkStateControl.setSelFish(prefabSetting.UISlefFish, GameCenter.PKPositionWithFishIdList[shipIndex], (int)user.passivity_total);
                pkStateControl.setSelfFishActive(false);
                pkStateControl.setReadyFish(prefabSetting.UISlefFish, GameCenter.PKPositionWithFishIdList[shipIndex], (int)user.passivity_total);
                // A PK seat starts with full HP (1) and zero energy.
                OnHpChange(1);
                OnEnergyChange(0);
            }

            // The seat registered at index 0 matches local ship indices 0 and 2, and index 1
            // matches 1 and 3. The matching seat gets the buttons, the Usership1 sprite and the
            // desk tags. The gun ratio shows only above 1, for example ratio 3 gives "x3".
            if ((GameCenter.ShipNowUserIndex == 0 || GameCenter.ShipNowUserIndex == 2) && registIndex == 0)
            {
                buttonHolder.SetActive(true);
                shipBgr.spriteName = "Usership1";
                deskTag.SetActive(true);
                pkDeskTag.SetActive(true);
                StartCoroutine(hideDeskTag());
                ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
                gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? ("x" + GameCenter.NowSceneInfo.gunRatio) : string.Empty;
            }
            else if ((GameCenter.ShipNowUserIndex == 1 || GameCenter.ShipNowUserIndex == 3) && registIndex == 1)
            {
                buttonHolder.SetActive(true);
                shipBgr.spriteName = "Usership1";
                deskTag.SetActive(true);
                pkDeskTag.SetActive(true);
                StartCoroutine(hideDeskTag());
                ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
                gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? ("x" + GameCenter.NowSceneInfo.gunRatio) : string.Empty;
            }
            else
            {
                buttonHolder.SetActive(false);
                shipBgr.spriteName = "Usership2";

                if (pkDeskTag != null)
                {
                    pkDeskTag.SetActive(false);
                }
            }

            // Clicking your own ship opens the battery switch; clicking another player's ship
            // opens their user card.
            if (isSelfMainUser)
            {
                UIEventListener.Get(shipBgr.gameObject).onClick = ShowBatterySwitch;
            }
            else
            {
                UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;
            }
            shipBgr.MakePixelPerfect();
            gameReadyToPlay = true;
        }

        public override void OnUserLeft()
        {
            HideUserCard();
            waitJoin.SetActive(true);
            userHolder.SetActive(false);
            // Seats registered above 1 park at y = 280 and the others at -280, which gives the
            // start point for the join slide.
            userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);
            rageEffect.SetActive(false);
            bingo.closeBingo();
            torpedoBingo.closeBingo();
            if (deskTag != null)
            {
                StopCoroutine(hideDeskTag());
                deskTag.SetActive(false);
            }
            if (gunRatioLable != null)
            {
                ratioHolder.SetActive(false);
                gunRatioLable.text = string.Empty;
            }
            diamondBulletEffect.SetActive(false);
            gameReadyToPlay = false;
        }

        public override void OnCoinChange(int coin)
        {
            if (!GameCenter.NowSceneInfo.isPKScene)
            {
                coinLabel.text = coin.ToString();
            }
            else
            {
                pkCoinLabel.text = coin.ToString();
            }
        }


        public override void OnDiamondChange(int diamond)
        {
            diamondLabel.text = diamond.ToString();
        }

        public void OnDiamondState(bool onDiamond)
        {
            // While the scene-wide diamond effect is on, the bullet prefabs are left alone.
            // Otherwise the diamond state picks the diamond bullet for both normal and rage shots.
            if (GameCenter.NowSceneBatteryEffectInfo.isDiamondOn)
            {
                return;
            }
            bullet = onDiamond ? nowWeaponInfo.diamondBullet : nowWeaponInfo.bullet;
            bulletRage = onDiamond ? nowWeaponInfo.diamondBullet : nowWeaponInfo.rageBullet;
            diamondBulletEffect.SetActive(onDiamond);
        }

        public override void OnSetGunValue(int value, bool playEffect = true)
        {
            // The weapon is looked up from userDate.nowGunValue, while the label shows the value
            // passed in.
            WeaponInfo info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(userDate.nowGunValue));
            ChangeBattery(info);
            gunValueLabel.text = value.ToString();
            if (playEffect)
            {
                // Both effects play only for the local player and only if they are not already
                // playing.
                if (isSelfMainUser && !changeGunEffect.isPlaying)
                {
                    iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2.0f, "time", 0.15f, "easetype", iTween.EaseType.linear));
                    changeGunEffect.Play();
                }
                if (isSelfMainUser && !batteryUpgradeEff.isPlaying)
                {
                    batteryUpgradeEff.Play();
                }
            }
        }

        public override void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign)
        {
            if (GameCenter.GD.GetTorpedoPrefab(torpedoType) != null)
            {
                // pos is in screen coordinates. It is turned into a world point at z = 0 for the
                // torpedo effect.
                Vector3 tempV3 = Camera.main.ScreenToWorldPoint(pos);
                Vector3 torpedoPos = new Vector3(tempV3.x, tempV3.y, 0);
                GameCenter.ANI.PlayTorpedoEffect(registIndex, torpedoType, torpedoPos);
                if (torpedoSign != null)
                {
                    string center;
                    Vector3 temp = Vector3.zero;
                    // Divides by the screen scale to get the centre in GS screen units. When
                    // ShipNowUserIndex is above 1, both axes are mirrored, for example x = 300
                    // with ScreenWidth 1280 sends 980.
                    temp.x = pos.x / GameCenter.screenScaleX;
                    temp.y = pos.y / GameCenter.screenScaleY;
                    if (GameCenter.ShipNowUserIndex > 1)
                    {
                        center = ((GameCenter.GS.ScreenWidth - temp.x) + "," + (GameCenter.GS.ScreenHeight - temp.y)).ToString();
                    }
                    else
                    {
                        center = (temp.x + "," + temp.y).ToString();
                    }

                    string[] aliveFishId = GameCenter.FM.GetAllAliveFish();
                    // Takes the first min(hit count for this torpedo type, alive fish) ids,
                    // comma-joined. For example, a count of 3 with 5 fish alive sends "a,b,c".
                    // With no fish alive, the message still goes out with an empty list.
                    int hitCount = Mathf.Min(GameCenter.TorpedoHitCount[torpedoType], aliveFishId.Length);
                    if (hitCount > 0)
                    {
                        System.Text.StringBuilder hitIdList = new System.Text.StringBuilder();
                        for (int i = 0; i < hitCount; i++)
                        {
                            hitIdList.Append(aliveFishId[i]);
                            if (i != hitCount - 1)
                            {
                                hitIdList.Append(",");
                            }
                        }
                        GameCenter.POST.MsgOut(NetMessageType.TorpedoHitSingle, torpedoType, hitIdList.ToString(), center);
                    }
                    else
                    {
                        GameCenter.POST.MsgOut(NetMessageType.TorpedoHitSingle, torpedoType, string.Empty, center);
                    }
                }
            }
            else
            {
                Debug.Log("Terpedo Particle Is Not Exist");
            }
        }

        public void UpdatePvpSelfInfo(int pvpBullet, int pvpScore)
        {
            if (!pvpHolder.activeSelf)
            {
                pvpHolder.SetActive(true);
            }
            // A negative bullet count is shown as "0".
            pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";
            pvpScoreLabel.text = pvpScore.ToString();
        }

        public override void ShowTorpedoBingo(int coin, int coinAddon)
        {
            torpedoBingo.showBingo(coin, coinAddon);
        }

        public override void OnUserLevelUp(int level, long exp, IdWithCount[] iwc)
        {
            levelControl.OnLevelUp(level, exp);
            userCard.SetUserInfo(userDate);
            if (isSelfMainUser)
            {
                levelEffect.ShowEffect(level, iwc);
            }
        }

        public override void OnUserLevelProgress(long newExp)
        {
            levelControl.OnProgress(newExp);
        }
        #endregion

        #region  PK Action
        private bool isLessHP = false;

        private bool isLessHpWaringSound = false;

        public void OnHpChange(float p)
        {
            pkStateControl.SetHPProgress(p);
            // p is the HP fraction. At 20% or below, the low-HP effect plays unless the player is
            // dead. Going back above 20% clears both flags, so the warning sound can play again on
            // the next drop.
            if (p <= 0.2f)
            {
                if (!pkDead.activeSelf)
                {
                    isLessHP = true;
                    LessHpEffect();
                }
            }
            else
            {
                isLessHP = false;
                isLessHpWaringSound = false;
            }
        }
        private float lastEnergy;
        public void OnEnergyChange(float e)
        {
            pkStateControl.SetEnergy(e);
            // Plays the effect only when the whole-number part changes to a nonzero value. For
            // example, 0.9 → 1.2 plays it, 1.2 → 1.8 does not, and 1.5 → 0.5 does not.
            if ((int)e != 0 && (int)e != (int)lastEnergy)
            {
                pkStateControl.OnEnergyChangeEffect();
            }
            lastEnergy = e;
        }
        public void OnUserDead(bool showWaitPk = true)
        {
            pkDead.SetActive(true);
            pkStateControl.setSelfFishDead();
            diamondBulletEffect.SetActive(false);
            if (isSelfMainUser)
            {
                lessHpEffect.SetActive(false);
                if (showWaitPk)
                {
                    waitPKEnd.SetActive(true);
                }

                if (isSelfMainUser)
                {
                    SoundManager.getInstance().PlayPKGameResult(false);
                }
            }
        }
        public void OnUserHpEffect(bool plus)
        {
            if (plus)
            {
                plusHPEffect.Play();
                if (isSelfMainUser)
                {
                    SoundManager.getInstance().PlayPKHealSoundEffect();
                }
            }
            else
            {
                minusHPEffect.Play();
                if (isSelfMainUser)
                {
                    SoundManager.getInstance().PlayPKBeHitSoundEffect();
                }
            }
        }
        public void OnHpChangeEffectText(int hp, bool plus, string skillDesc = null)
        {
            pkHPChangeLabel.gameObject.SetActive(true);
            pkHPChangeLabel.alpha = 1;
            // A skill description replaces the number. Otherwise the text is a sign plus hp, for
            // example "+5" or "-5". The label is made fully visible, then fades to 0 over 0.55 s.
            pkHPChangeLabel.text = skillDesc != null ? skillDesc : (string.Empty + (plus ? "+" : "-") + hp);
            if (plus)
            {
                pkHPChangeLabel.gradientTop = Color.green;
                pkHPChangeLabel.gradientBottom = Color.green;
            }
            else
            {
                pkHPChangeLabel.gradientTop = new Color(1, 0, 0);
                pkHPChangeLabel.gradientBottom = new Color(0.9843137f, 0f, 1f);
            }
            TweenAlpha.Begin(pkHPChangeLabel.gameObject, 0.55f, 0, 0);
        }

        public void LessHpEffect()
        {
            if (isSelfMainUser)
            {
                lessHpEffect.SetActive(true);
                // Together with isLessHpWaringSound, this plays the warning sound once per low-HP
                // episode, while the visual effect stays on.
                if (isLessHP && !isLessHpWaringSound)
                {
                    SoundManager.getInstance().PlayWarningSound();
                    isLessHpWaringSound = true;
                }
            }
        }

        public void onPKSkillStartBuffer(PKSkillInfo skill, float time)
        {
            buffControl.onPKSkillStartBuffer(skill, time);
        }
        public void onPKSkillEndBuffer(PKSkillInfo skill)
        {
            buffControl.onPKSkillEndBuffer(skill);
        }

        public void onPKSkillHpChange(UserData ud, string skillName, int hp)
        {
            // When the skill's user is not this seat's user, the text names that user; otherwise
            // it shows the skill name in brackets. A positive hp picks the green style.
            string whoUse = userDate.userId != ud.userId ? ("受到'" + ud.userNickname + "'") : ("[" + skillName + "]");
            OnHpChangeEffectText(hp, hp > 0, whoUse);
        }

        public void UserOnPKCastSkill(PKSkillInfo skill)
        {
            pkStateControl.SetUseSkillIcon(skill.iconName);
        }
        #endregion


        public void onDiamondGunReturnUpdate(int coin)
        {
            // Only the local player's seat shows the counter, and only for a positive amount. The
            // label pops in from 1.25 times its size (1 / 0.8).
            if (isSelfMainUser && coin > 0)
            {
                if (!diamondGunCoinHolder.activeSelf)
                {
                    diamondGunCoinHolder.SetActive(true);
                }

                diamondGunCoinLabel.text = coin.ToString();
                diamondGunCoinLabel.transform.localScale = Vector3.one;
                iTween.ScaleFrom(diamondGunCoinLabel.gameObject, iTween.Hash("scale", Vector3.one / 0.8f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            }
            else
            {

            }
        }

        public void onDiamondGunReturnReceive(int coin)
        {
            // The counter is reset to "0" even while a receive animation is running. The coroutine
            // checks for that "0" later to decide whether to hide the counter.
            diamondGunCoinLabel.text = "0";
            if (isReceiveDiamondGunCoin) { return; }
            if (isSelfMainUser)
            {
                // Seat 0 uses the left effect and other seats the right, with the other side
                // switched off.
                if (registIndex == 0)
                {
                    diamondGunGetCoinEffectL.SetActive(true);
                    diamondGunGetCoinEffectR.SetActive(false);
                }
                else
                {
                    diamondGunGetCoinEffectR.SetActive(true);
                    diamondGunGetCoinEffectL.SetActive(false);
                }
                isReceiveDiamondGunCoin = true;
                if (receiveDiamondGunCoinHolder != null)
                {
                    receiveDiamondGunCoinLabel.text = coin.ToString();
                }
                StartCoroutine("HideDiamondGunGetCoinEffect");
            }
        }

        /// <summary>
        /// Runs on a timer. After 1 s the received amount pops in. After 2.5 s more, both coin
        /// effects turn off and, if the counter still reads "0", it shrinks and hides over 0.3 s.
        /// After 2.7 s more, the received popup hides and the flag is released.
        /// </summary>
        IEnumerator HideDiamondGunGetCoinEffect()
        {
            yield return new WaitForSeconds(1f);
            if (receiveDiamondGunCoinHolder != null)
            {
                receiveDiamondGunCoinHolder.SetActive(true);
                receiveDiamondGunCoinHolder.transform.localScale = Vector3.one;
                iTween.ScaleFrom(receiveDiamondGunCoinHolder, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            }
            yield return new WaitForSeconds(2.5f);
            diamondGunGetCoinEffectL.SetActive(false);
            diamondGunGetCoinEffectR.SetActive(false);
            if (diamondGunCoinLabel.text == "0")
            {
                diamondGunCoinHolder.transform.localScale = Vector3.one;
                iTween.ScaleTo(diamondGunCoinHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
                yield return new WaitForSeconds(0.3f);
                diamondGunCoinHolder.SetActive(false);
            }
            if (receiveDiamondGunCoinHolder != null)
            {
                yield return new WaitForSeconds(2.7f);
                receiveDiamondGunCoinHolder.SetActive(false);
                receiveDiamondGunCoinLabel.text = string.Empty;
            }
            isReceiveDiamondGunCoin = false;
        }

    }
}
