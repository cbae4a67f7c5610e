using UnityEngine;
using System;

public class LocalizationSetting : ScriptableObject
{
    [Serializable]
    public class LocalizationString
    {
        public string Id;
        public string Text;
    }

    public static LocalizationSetting Instance { get { return Resources.Load<LocalizationSetting>("LocalizationSetting"); } }

    public LocalizationString[] Strings;

    /// <summary>The text of the id, or the id itself where the table has none.</summary>
    public string GetString(string id)
    {
        foreach (LocalizationString item in Strings)
        {
            if (item.Id == id)
            {
                return item.Text;
            }
        }
        return id;
    }
}
