/*
 * Asset holding the shop's default skin, loaded through Resources by its type name.
 */
using UnityEngine;

public class SkinSetting : ScriptableObject
{
    public static SkinSetting Instance { get { return Resources.Load<SkinSetting>("SkinSetting"); } }

    public SkinConfig DefaultSkin;
}
