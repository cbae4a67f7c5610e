using UnityEngine;
using System;

public class ExpConfig : ScriptableObject
{
    [Serializable]
    public class LvData
    {
        public int LvMaxExp;
    }

    public static ExpConfig Instance { get { return Resources.Load<ExpConfig>("ExpConfig"); } }

    /// <summary>LvDatas[i].LvMaxExp is the exp that takes level i to level i + 1.</summary>
    public LvData[] LvDatas;
}
