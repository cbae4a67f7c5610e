/*
 * Answers whether a skin is owned and keeps per-mission counters. It reads GameData's stored JSON
 * afresh on every call and caches nothing. An empty stored string counts as no owned skins and no
 * mission values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Owned skins and mission values, kept as JSON through GameData's SkinOwn and SkinMission, so
/// each change bumps the data version.
/// </summary>
public class SkinManager
{
    [Serializable]
    public class SkinOwnData
    {
        public List<string> Keys = new List<string>();
    }

    [Serializable]
    public class SkinMissionData
    {
        public List<int> Values = new List<int>();
    }

    private static SkinManager m_Instance;
    public static SkinManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new SkinManager();
            }
            return m_Instance;
        }
    }

    /// <summary>The default skin is always owned.</summary>
    public bool CheckOwnSkin(SkinConfig config)
    {
        // The default skin is checked first, by Key, so it needs no stored data.
        if (config.Key == SkinSetting.Instance.DefaultSkin.Key)
        {
            return true;
        }
        string json = GameData.GetSkinOwn();
        return json != string.Empty && JsonUtility.FromJson<SkinOwnData>(json).Keys.Contains(config.Key);
    }

    public void AddMissionValue(ESkinUnlockType type, int value)
    {
        SkinMissionData data = LoadMission();
        // Counters are indexed by the enum value and padded with zeros. From an empty store,
        // adding 3 to Mission_LoginTomorrow (index 1) gives [0, 3].
        while (data.Values.Count <= (int)type)
        {
            data.Values.Add(0);
        }
        data.Values[(int)type] += value;
        GameData.SetSkinMission(JsonUtility.ToJson(data));
    }

    public int GetMissionValue(ESkinUnlockType type)
    {
        SkinMissionData data = LoadMission();
        // Types past the end of the stored list read as 0.
        return (int)type < data.Values.Count ? data.Values[(int)type] : 0;
    }

    private SkinMissionData LoadMission()
    {
        string json = GameData.GetSkinMission();
        return json == string.Empty ? new SkinMissionData() : JsonUtility.FromJson<SkinMissionData>(json);
    }
}
