using UnityEngine;

/// <summary>
/// A still background with an optional formation look: while isFormation is set and the background
/// has a formation look (isUseFormationBackground), formationBackground shows instead of
/// normalBackground.
/// </summary>
public class GravityBacakgroundControl : MonoBehaviour
{
    public GameObject normalBackground;
    public GameObject formationBackground;
    public bool isUseFormationBackground;
    public bool isFormation;

    void Start()
    {
        ChangeBackground(isFormation);
    }

    public void ChangeBackground(bool toFormation)
    {
        isFormation = toFormation;
        bool showFormation = isFormation && isUseFormationBackground;
        normalBackground.SetActive(!showFormation);
        if (formationBackground != null)
        {
            formationBackground.SetActive(showFormation);
        }
    }
}
