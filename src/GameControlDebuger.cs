/*
 * Gives test switches in the Inspector that call into GameCenter while the game runs. Each frame,
 * Update checks every bool trigger. When one is set, Update clears it and runs its action once: a
 * login, a net stop, robot switching, a skill toggle, clearing prefs or sending a network message.
 * Two enum-driven triggers choose among several actions. testActionTiggerII uses NetMessageType
 * values as labels for unrelated local actions. testActionTiggerIII sends the chosen message with
 * up to four string parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControlDebuger : MonoBehaviour
{
    /// <summary>
    /// Each bool trigger here is set by hand. Update runs the matching action once and then sets
    /// the bool back to false.
    /// </summary>
    public bool testAndroidEscapeKey = false;
    public bool testNetStop = false;
    public string testStringHolder;
    /// <summary>
    /// This number is the argument for the robot trigger and for the LockFish and RageFire cases of
    /// testActionTiggerII.
    /// </summary>
    public int	testIntHolder;
    public bool testActionTigger = false;
    public bool setTestNewUser;
    /// <summary>
    /// This picks the case for testActionTiggerII. The message type is only a label. For example,
    /// Login raises vipLevel, and LockFish sends SmallGameInto.
    /// </summary>
    public NetMessageType testActionName;
    public bool testActionTiggerII = false;
    public bool switchRobotOff = false;
    public bool switchRobotOn = false;
    public bool testLocalDiamondGun = false;
    public bool testLocalDiamondGunOff = false;
    public bool cleanPlayerpref = false;
    public bool testGuestLogin = false;

    /* 延鸿平台测试 */
    public bool testSollaRenGusetLogin = false;

    private string fishId;
    /// <summary>
    /// These are sent in order as the parameters of the message chosen by testAction. Each case
    /// uses between none and all four of them.
    /// </summary>
    public  string testParamA;
    public  string testParamB;
    public  string testParamC;
    public  string testParamD;
    public NetMessageType testAction;
    public bool testActionTiggerIII = false;

    void Start()
    {
    }

    void Update()
    {
        if (testAndroidEscapeKey == true)
        {
            // The flag is cleared before the call, so if the action throws it is not retried on
            // every later frame.
            testAndroidEscapeKey = false;
            GameCenter.UserOnAndroidEscapeKey();
        }

        if (testGuestLogin == true)
        {
            testGuestLogin = false;
            GameCenter.LoginUser();
        }

        if (testNetStop == true)
        {
            testNetStop = false;
            GameCenter.POST.StopNet();
        }

        if (testActionTigger == true)
        {
            testActionTigger = false;
            GameCenter.onActiveRobot(testIntHolder);
        }

        if (setTestNewUser == true)
        {
            setTestNewUser = false;
            // This sends TaskSign with the fixed argument 4.
            GameCenter.POST.MsgOut(NetMessageType.TaskSign, new object[] { 4 });
        }

        if (switchRobotOff == true)
        {
            switchRobotOff = false;
            // This replaces the robot switch list with an empty dictionary, which drops every
            // scene entry.
            GameCenter.RobotSwithList = new Dictionary<SceneDetailType, bool>();
        }

        if (cleanPlayerpref == true)
        {
            cleanPlayerpref = false;
            // This removes every PlayerPrefs key, not only the ones this class writes.
            PlayerPrefs.DeleteAll();
        }

        if (testLocalDiamondGun == true)
        {
            testLocalDiamondGun = false;
            // This and the next trigger turn the Diamond skill on and off through the same call,
            // differing only in the bool.
            GameCenter.UserOnUseSkill(SkillType.Diamond, true);
        }

        if (testLocalDiamondGunOff == true)
        {
            testLocalDiamondGunOff = false;
            GameCenter.UserOnUseSkill(SkillType.Diamond, false);
        }

        if (switchRobotOn == true)
        {
            switchRobotOn = false;
            // A new dictionary is made first, so the three Adds below cannot throw on a key left
            // from an earlier switch. Only the three PVE scenes are turned on.
            GameCenter.RobotSwithList = new Dictionary<SceneDetailType, bool>();
            GameCenter.RobotSwithList.Add(SceneDetailType.PVENewbie, true);
            GameCenter.RobotSwithList.Add(SceneDetailType.PVEMiddle, true);
            GameCenter.RobotSwithList.Add(SceneDetailType.PVEPro, true);
        }

        if (testSollaRenGusetLogin == true)
        {
            testSollaRenGusetLogin = false;
            GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenVisitor);
        }

        if (testActionTiggerII == true)
        {
            testActionTiggerII = false;
            switch (testActionName)
            {
                case NetMessageType.Login:
                    {
                        // This changes the current user's vipLevel only in local data, one step
                        // per trigger.
                        GameCenter.NowUser.vipLevel += 1;
                    }
                    break;

                case NetMessageType.IntoShip:
                    {
                        GameCenter.GotoGameScene(SceneDetailType.PVEPro);
                    }
                    break;

                case NetMessageType.GetUserInfo:
                    {
                        GameCenter.BackFromWebEventPage();
                    }
                    break;

                case NetMessageType.Shoot:
                    {
                        // This sends SevenDialInit with the locally stored dialVersion and
                        // docVersion. SevenDialLocalData must be non-null, or this line throws.
                        GameCenter.POST.MsgOut(NetMessageType.SevenDialInit, new object[] { GameCenter.SevenDialLocalData.dialVersion, GameCenter.SevenDialLocalData.docVersion });
                    }
                    break;

                case NetMessageType.ShootTorpedo:
                    {
                        // This deletes the stored seven-dial data under its prefs key.
                        GameCenter.DeletPrefsSettings(PrefsSettingKey.SevenDialLocalData);
                    }
                    break;

                case NetMessageType.LockFish:
                    {
                        GameCenter.POST.MsgOut(NetMessageType.SmallGameInto, new object[] { testIntHolder });
                    }
                    break;

                case NetMessageType.RageFire:
                    {
                        GameCenter.POST.MsgOut(NetMessageType.TaskDraw, new object[] { testIntHolder });
                    }
                    break;

            }
        }

        if (testActionTiggerIII == true)
        {
            testActionTiggerIII = false;
            // Only the message types listed below are sent; any other testAction value does
            // nothing. For example, ItemGive sends testParamA, testParamB and testParamC as
            // strings, and LeftShip sends an empty parameter array.
            switch (testAction)
            {
                case NetMessageType.CharmGift:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA, testParamB, testParamC, testParamD });
                    }
                    break;
                case NetMessageType.OpenEventBox:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA});
                    }
                    break;
                case NetMessageType.ItemGive:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA ,testParamB,testParamC});
                    }
                    break;
                case NetMessageType.LeftShip:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
                case NetMessageType.SmallGameLeft:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
                case NetMessageType.BankJoin:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
                case NetMessageType.BankLeave:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
                case NetMessageType.SmallGameInto:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA });
                    }
                    break;
                case NetMessageType.EvroTixBuy:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA, testParamB });
                    }
                    break;
                case NetMessageType.EvroTixOrder:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { testParamA, testParamB, testParamC, testParamD});
                    }
                    break;
                case NetMessageType.UserOffTable:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
                case NetMessageType.UserBackTable:
                    {
                        GameCenter.POST.MsgOut(testAction, new object[] { });
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// This and testSevenDial each create a new, separately named GameObject that carries one
    /// PostOfficeClient component.
    /// </summary>
    void testJPStar()
    {
        GameObject tester = new GameObject();
        tester.name = "JPStarController";
        tester.AddComponent<PostOfficeClientForJPStarStatus>();
    }

    void testSevenDial()
    {
        GameObject tester = new GameObject();
        tester.name = "SevenDail";
        tester.AddComponent<PostOfficeClientForSevenDial>();
    }
}
