/*
 * Scales three scene entries every frame by their world x position: the entry near x 0 is drawn at
 * full size, and entries toward either side shrink down to 0.6. On start, CheckLayout compares the
 * user's highest gun value with each scene's minimum gun value to choose how the scenes look.
 * Update reads indexes 0 to 2, so scenes must hold at least three entries.
 */
using UnityEngine;

public class UIDefaultSceneControl : MonoBehaviour
{
    public UIScene[] scenes;

    float offsetX;

    
	void Start ()
    {
        CheckLayout();
	}

    void Update()
    {
        for (int i = 0; i < 3; i++)
        {
            offsetX = scenes[i].transform.position.x;

            // Beyond ±0.95 the scale is clamped to 0.6. Inside that range it changes linearly: x
            // 0.5 gives 1 - 0.42105263 × 0.5 ≈ 0.79, and x 0.95 gives 0.6, which meets the clamp.
            if (offsetX <= -0.95f || offsetX >= 0.95f)
            {
                scenes[i].transform.localScale = Vector3.one * 0.6f;
            }
            else if (offsetX >= 0 && offsetX < 0.95f)
            {
                scenes[i].transform.localScale = Vector3.one * (1f - 0.42105263f * offsetX);
            }
            else if (offsetX <= 0 && offsetX > -0.95f)
            {
                scenes[i].transform.localScale = Vector3.one * (1f + 0.42105263f * offsetX);
            }
        }
    }

    public void CheckLayout()
    {
        // Reaching the PVEMiddle minimum turns slot 0 into PVPGrandPrize and hides its labels.
        // Scene 2 stays black until the PVEPro minimum is also reached. Below PVEMiddle, slot 0
        // becomes PVENewbie and every other slot is black.
        if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue)
        {
            scenes[0].sceneSp.spriteName = "Buttonscenes3";
            scenes[0].sceneSp.MakePixelPerfect();
            scenes[0].type = SceneDetailType.PVPGrandPrize;
            scenes[0].needGunValueLabel.gameObject.SetActive(false);
            scenes[0].peopleNumLabel.gameObject.SetActive(false);

            if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
            {
                scenes[1].sceneSp.color = Color.white;
                scenes[2].sceneSp.color = Color.white;
            }
            else
            {
                scenes[1].sceneSp.color = Color.white;
                scenes[2].sceneSp.color = Color.black;
            }
        }
        else
        {
            scenes[0].ChangeScene(SceneDetailType.PVENewbie);
            for (int i = 1; i < scenes.Length; i++)
            {
                scenes[i].sceneSp.color = Color.black;
            }
        }
    }
}
