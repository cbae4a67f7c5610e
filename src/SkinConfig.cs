/*
 * Data for one skin in the shop: its key and icon, its price, how it is sold, and an unlock
 * mission type with a value.
 */
using UnityEngine;
using System;

public enum ESkinShopType
{
    Mission,
    Coin,
    Video,
}

public enum ESkinUnlockType
{
    Mission_LoginDays,
    Mission_LoginTomorrow,
}

/// <summary>A skin's entry in the shop.</summary>
[Serializable]
public class SkinConfig
{
    public string Key;
    public Sprite Icon;
    public int Price;
    public ESkinShopType ShopType;
    public ESkinUnlockType UnlockType;
    public int UnlockValue;
}
