/*
 * Keeps the one selected shop item: SetSkinSelect clears IsSelect on the previous item, if any,
 * and sets it on the new one.
 */
using UnityEngine;

public class UIShop : MonoBehaviour
{
    public static UIShop Instance { get; private set; }

    private ShopSkinItem m_SelectItem;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Deselects the item selected before and selects this one.</summary>
    public void SetSkinSelect(ShopSkinItem item)
    {
        if (m_SelectItem != null)
        {
            m_SelectItem.IsSelect = false;
        }
        m_SelectItem = item;
        m_SelectItem.IsSelect = true;
    }
}
