/*
 * Weapon upgrade card: from a WeaponUpgradeInfo and two flags it sets the gun sprite and position,
 * PvP bonus text, lock and success panels, and either the real cost and prize or placeholders at
 * 90% scale.
 */
using UnityEngine;

public class UIUpgradeItem : MonoBehaviour
{

    public int index;

    public UISprite gunSp;

    public UILabel valueLabel;
    public UILabel pvpAddLabel;

    public UILabel coinLabel;
    public UILabel costLabel;

    public GameObject pvpHolder;

    public GameObject lockHolder;
    public GameObject costHolder;

    public GameObject giftHolder;

    public GameObject successHolder;

    public GameObject effect;

    public UIButton buttonUnlock;

    GameDatabase GD;

    /// <summary>
    /// Uses the live database when GameCenter has one, otherwise loads it from Resources, so the
    /// card also works before GameCenter sets GD.
    /// </summary>
    void Awake()
    {
        if (GameCenter.GD != null)
        {
            GD = GameCenter.GD;
        }
        else
        {
            GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateItem(WeaponUpgradeInfo info, bool canUpgrade, bool unlocked)
    {
        valueLabel.text = info.resultGunValue.ToString();

        // Gun03 for values at or above the PVEPro scene minimum, Gun02 at or above the PVEMiddle
        // minimum, otherwise Gun01.
        gunSp.spriteName = info.resultGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue ? "Gun03" : info.resultGunValue >= GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue ? "Gun02" : "Gun01";
        // Values from 30 up to 299 sit lower, at -40, and all others at -25.
        gunSp.transform.localPosition = new Vector3(0f, info.resultGunValue >= 30 && info.resultGunValue < 300 ? -40f : -25f, 0f);
        gunSp.MakePixelPerfect();

        if (info.pvpAddition > 0.0f)
        {
            pvpHolder.SetActive(true);
            // The fraction is shown as a percent, with one decimal only when needed; 0.05 gives
            // "5" and 0.125 gives "12.5".
            float f = info.pvpAddition * 100;
            pvpAddLabel.text = f.ToString(f.ToString().Contains(".") ? "f1" : "f0");
        }
        else
        {
            pvpHolder.SetActive(false);
        }


        // Disabled first, so the button is enabled only when canUpgrade is true.
        buttonUnlock.isEnabled = false;

        if (unlocked)
        {
            lockHolder.SetActive(false);
            
            successHolder.SetActive(true);
            costHolder.SetActive(false);
        }
        else
        {
            lockHolder.SetActive(true);

            successHolder.SetActive(false);
            costHolder.SetActive(true);
        }

        // A card that can be upgraded shows the real prize and diamond cost at full scale;
        // otherwise both read "???" and the card shrinks to 0.9. The gift icon shows in both cases
        // when coinPrize is above 0.
        if (canUpgrade)
        {
            buttonUnlock.isEnabled = true;
            effect.SetActive(true);
            coinLabel.text = info.coinPrize.ToString();
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = info.needDiamond.ToString();
            transform.localScale = Vector3.one;
        }
        else
        {
            effect.SetActive(false);
            coinLabel.text = "???";
            giftHolder.gameObject.SetActive(info.coinPrize > 0);
            costLabel.text = "???";
            transform.localScale = Vector3.one * 0.9f;
        }
    }
}
