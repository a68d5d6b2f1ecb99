/*
 * Shows the player's fish sprite and level, with a level border that is rebuilt for each level
 * tier, and can blacken the sprite when the fish dies.
 */
using UnityEngine;

public class UIPKSelfFishControl : MonoBehaviour
{
    public UISprite fishSp;
    public UILabel fishLvLabel;
    public GameObject fishLvBorder;
    public GameObject[] fishLvBorderResource;

    public void setDisplay(string fishSpName, int lv)
    {
        fishSp.spriteName = fishSpName;
        fishSp.MakePixelPerfect();
        fishLvLabel.text = "LV " + lv;
        Vector3 pos = fishLvBorder.transform.position;
        // The old border is destroyed and replaced with a clone of the tier prefab. The clone
        // keeps the old world position and is re-parented here at unit scale.
        DestroyImmediate(fishLvBorder);
        int index = 0;
        // Tiers: below 6 uses index 0, 6 to 10 index 1, 11 to 15 index 2, and 16 or more index 3.
        // For example, level 12 uses index 2.
        if (lv >= 16)
            index = 3;
        else if (lv >= 11)
            index = 2;
        else if (lv >= 6)
            index = 1;
        fishLvBorder = Instantiate(fishLvBorderResource[index]);
        fishLvBorder.transform.position = pos;
        fishLvBorder.transform.parent = transform;
        fishLvBorder.transform.localScale = Vector3.one;
        // Level 0 hides the border.
        fishLvBorder.SetActive(lv != 0);
    }

    public void setFishDead()
    {
        fishSp.color = Color.black;
    }
}
