/*
 * Suggests a higher scene that the user's coins already qualify for, showing a tip and offering to
 * enter it.
 */
using System;
using UnityEngine;
using Zalretec;

public class UISceneLimitTip:MonoBehaviour
{
    public GameObject holder;

    public UIButton buttonEnter;
    public UILabel textLabel;

    private SceneDetailType type = SceneDetailType.PVENewbie;
    private bool isChecked;
    private string text = "点击前往更好赚金币，\n大鱼超好打的@！";


    private void Start ()
    {
        type = GameCenter.NowSceneInfo.type;
    }
	
    private void Update ()
    {
        // Runs every frame until closeTip sets isChecked.
        if (!isChecked)
        {
            checkSceneLimitTip();
        }
        
    }

    private void checkSceneLimitTip()
    {

        // Keeps the highest scene type above the current one whose coin threshold x the user
        // meets. E.g. with types ranked 1, 2, 3, current scene 1, thresholds 2:1000 and 3:5000,
        // and 3000 coins, type becomes 2.
        foreach (var limit in GameCenter.SecneCoinLimit.Keys)
        {
            if (limit > GameCenter.NowSceneInfo.type)
            {
                if (GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[limit].x)
                {
                    if(limit>type)
                        type = limit;
                }
            }
        }

        if (type> GameCenter.NowSceneInfo.type)
        {
            showTip();
        }
    }

    public void showTip()
    {
        holder.SetActive(true);
        textLabel.text = text.Replace("@", GameCenter.GD.GetSceneInfo(type).name);
    }

    public void closeTip()
    {
        holder.SetActive(false);
        isChecked = true;
    }

    public void GotoTopScene()
    {
        GameCenter.GotoGameScene(type);
    }
}
