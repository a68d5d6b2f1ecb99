using UnityEngine;

/// <summary>
/// One rage skill. StartEnable runs it for the rage duration of the fire status; it is ready again
/// once that has passed.
/// </summary>
public class RageController : MonoBehaviour
{
    public SkillType type;

    float enableETA;

    public void StartEnable()
    {
        enableETA = Time.time + GameCenter.NowFireStatus.rageDuration;
    }

    public bool IsRageV3Ready()
    {
        return Time.time >= enableETA;
    }
}
