// Stand-in for the TORVILOR settings-asset framework: a reader hands out the asset of its type,
// loaded once through Resources from Resources/<asset type name>.json.
using UnityEngine;

namespace TORVILOR
{
    public interface IScriptableObjectReader<TReader, TAsset> where TAsset : ScriptableObject
    {
        static TAsset ScriptableObject { get { return Resources.Load<TAsset>(typeof(TAsset).Name); } }
    }

    public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
    {
    }

    public class SettingAsset : ScriptableObject
    {
        public SystemLanguage Language;
    }
}
