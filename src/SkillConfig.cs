/*
 * Plain data for one skill, filled attribute by attribute by SkillData.
 */
using UnityEngine;

public class SkillConfig
{
    public string Id;
    public string Name;
    public string Icon;
    public float InfluenceValue;
    public float InfluenceFrequency;
    public int InfluenceTimes;
    public float InfluenceDuration;
    public SkillConfig(){}
}
