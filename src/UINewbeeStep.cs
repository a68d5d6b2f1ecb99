/*
 * Runs a newcomer tutorial made of an ordered chain of step objects. Each frame, Update checks
 * whether the tutorial-finished flag is still false, the scene is the lobby and the lobby layout
 * is ready. The first time all three hold, it shows the current step and copies the lobby's centre
 * image into this tutorial's button texture. Button handlers hide the current step and advance
 * through nextStep. UseSkillAuto also records the tutorial as finished.
 */
using UnityEngine;

public class UINewbeeStep : MonoBehaviour
{
    public GameObject[] steps;
    public UITexture buttonTextureCenter;
    public UISkill skillAuto;

    /// <summary>
    /// Index into steps of the step currently in use; it starts at 0.
    /// </summary>
    private int nowStep;
    /// <summary>
    /// Set once the lobby step has been shown, so the per-frame check in Update starts the tutorial
    /// only once per instance.
    /// </summary>
    private bool isSet;

    void Start()
    {
    }

    void Update()
    {
        if (GameCenter.GetUserSignRecorder(UserSignRecorderType.SollaRenIsTotorialFinished) == false)
        {
            if (GameCenter.lobbyLayoutSet != null && GameCenter.NowSceneType == SystemSceneType.Lobby)
            {
                if (GameCenter.lobbyLayoutSet.isSet)
                {
                    if (!isSet)
                    {
                        lobbyStartNewbee();
                        isSet = true;
                    }
                }
            }
        }
    }

    private void lobbyStartNewbee()
    {
        steps[nowStep].SetActive(true);
        var lobby = FindObjectOfType<UILobbyLayoutControl>();
        AsyncImageDownload.Instance.SetAsyncImage(lobby.center.image, buttonTextureCenter);
    }

    private void gameStartNewbee()
    {
        steps[nowStep].SetActive(true);

        var skillusers = new TorpedoWithCount[5];
        var skills = GameCenter.NowUser.GetAllSkillCount(out skillusers);

        // Seeds the auto skill with the count of the second entry that GetAllSkillCount returns.
        skillAuto.OnSetCount(skills[1].count);
        skillAuto.OnInit(GameCenter.SKILL.onSkillClicked);
    }


    public void ShowScene()
    {
        steps[nowStep].SetActive(false);
        if (nextStep())
        {
            GameCenter.UILOBBY.sceneControl.ShowClassicScene();
            var scene = Instantiate(GameCenter.UILOBBY.sceneControl.scenes[0]);
            // Parents the cloned scene under the step that nextStep just activated, then places it
            // 650 units to the left at unit scale.
            scene.transform.parent = steps[nowStep].transform;
            scene.transform.localScale = Vector3.one;
            scene.transform.localPosition = new Vector3(-650f, 0f, 0f);
        }
    }

    public void GotoGame()
    {
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
    }

    public void UseSkillAuto()
    {
        steps[nowStep].SetActive(false);
        // After this flag is true, the first condition in Update fails, so the lobby start path is
        // not taken again.
        GameCenter.SetUserSignRecorder(UserSignRecorderType.SollaRenIsTotorialFinished, true);
        if (nextStep())
        {
        }
    }

    /// <summary>
    /// Moves to the next step and activates it. At the last step it changes nothing and returns
    /// false; for example, with 3 steps and nowStep 2 it returns false.
    /// </summary>
    private bool nextStep()
    {
        if (nowStep < steps.Length - 1)
        {
            nowStep++;
            steps[nowStep].SetActive(true);
            return true;
        }
        return false;
    }
}
