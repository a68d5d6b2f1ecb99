/*
 * A lazily created shared instance keeps, for each skill type, the Time.time of its latest
 * TriggerSkill call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records when each skill was last triggered (Time.time).
/// </summary>
public class SkillControlDataModel
{
    static SkillControlDataModel instance;

    public static SkillControlDataModel GetInstance()
    {
        if (instance == null)
        {
            instance = new SkillControlDataModel();
        }
        return instance;
    }

    public Dictionary<SkillType, float> triggerTimes = new Dictionary<SkillType, float>();

    public void TriggerSkill(SkillType type)
    {
        // Indexer assignment adds a first trigger or overwrites a repeat one, so a duplicate skill
        // type never throws.
        triggerTimes[type] = Time.time;
    }
}
