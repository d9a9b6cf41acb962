/*
 * Reads the Config/SkillEffect text asset from Resources as XML, builds a SkillConfig from each
 * Root/Configs/Skill element and indexes them by Id for GetSkillById, which returns null for
 * unknown ids.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Globalization;

public class SkillData
{
    private Dictionary<string, SkillConfig> SkillDic;
    public SkillData() {
        SkillDic = new Dictionary<string, SkillConfig>();
        XmlDocument xml = new XmlDocument();
        TextAsset ta = Resources.Load<TextAsset>("Config/SkillEffect");
        // Without the asset the dictionary stays empty, and every lookup returns null.
        if (null == ta) return;
        xml.LoadXml(ta.text);
        // Only Skill elements at exactly this path under the root are read.
        XmlNodeList nodes = xml.SelectNodes("Root/Configs/Skill");
        SkillConfig temp = null;
        for (int i = 0; i < nodes.Count; i++) {
            temp = new SkillConfig();
            // Each attribute is optional and keeps its default when absent. Decimals are read
            // with a dot whatever the device's locale.
            if (nodes[i].Attributes["Id"] != null) temp.Id = nodes[i].Attributes["Id"].Value;
            if (nodes[i].Attributes["Name"] != null) temp.Name = nodes[i].Attributes["Name"].Value;
            if (nodes[i].Attributes["Icon"] != null) temp.Icon = nodes[i].Attributes["Icon"].Value;
            if (nodes[i].Attributes["InfluenceValue"] != null) temp.InfluenceValue = Single.Parse(nodes[i].Attributes["InfluenceValue"].Value, CultureInfo.InvariantCulture);
            if (nodes[i].Attributes["InfluenceFrequency"] != null) temp.InfluenceFrequency = Single.Parse(nodes[i].Attributes["InfluenceFrequency"].Value, CultureInfo.InvariantCulture);
            // Whole numbers are parsed with the current culture.
            if (nodes[i].Attributes["InfluenceTimes"] != null) temp.InfluenceTimes = Int32.Parse(nodes[i].Attributes["InfluenceTimes"].Value);
            if (nodes[i].Attributes["InfluenceDuration"] != null) temp.InfluenceDuration = Single.Parse(nodes[i].Attributes["InfluenceDuration"].Value, CultureInfo.InvariantCulture);
            // An element without an Id gives a null key, and one that repeats an Id gives a
            // duplicate key. Add throws on both, and the elements after it are not loaded.
            SkillDic.Add(temp.Id, temp);
        }
    }

    public SkillConfig GetSkillById(string id) {
        if(SkillDic.ContainsKey(id)) {
            return SkillDic[id];
        }
        return null;
    }
}
