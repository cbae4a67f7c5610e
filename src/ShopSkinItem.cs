using UnityEngine;
using UnityEngine.UI;

public class ShopSkinItem : MonoBehaviour {
    public RectTransform m_Rect;

    public Image Im_BG;
    public Image Im_Select;
    public Image Im_Icon;
    public Image Im_Tick;
    public Image Im_Video;

    public Text Label_State;
    public Text Label_Price;

    public Button m_Button;
    public Slider m_SliderMission;

    public Sprite[] m_SpriteBG;

    public SkinConfig m_Config;

    bool b_islock = false;

    public bool IsSelect {
        get {
            return Im_Select.gameObject.activeSelf;
        }
        set {
            Im_Select.gameObject.SetActive(value);
            // The button is disabled while this item is selected and re-enabled when it is
            // deselected.
            m_Button.interactable = !value;

            // Ownership is re-checked on every assignment, so a skin bought after Init still gets
            // the in-use tick and label.
            if (SkinManager.Instance.CheckOwnSkin(m_Config)) {
                bool use = GameData.GetSkinUse() == m_Config.Key;

                // An owned skin that is the one in use gets m_SpriteBG[1]; an owned skin not in
                // use falls back to m_UnuseBG, the background UpdateSkinState picked during Init.
                // So Init must run before this setter, or m_UnuseBG is still null.
                Im_BG.sprite = use ? m_SpriteBG[1] : m_UnuseBG;
                Label_State.text = LocalizationSetting.Instance.GetString(use ? "2062" : "2063");
                Im_Tick.gameObject.SetActive(use);
            }
            else {
                Im_BG.sprite = m_UnuseBG;
                Im_Tick.gameObject.SetActive(false);
            }
        }
    }

    public bool IsLock {
        get {
            return b_islock;
        }
        set {
            b_islock = value;
            // Locking only tints the icon gray here; b_islock is just stored and returned.
            Im_Icon.color = value ? Color.gray : Color.white;
        }
    }

    Sprite m_UnuseBG;

    public void Init(SkinConfig config) {
        m_Config = config;

        Im_Icon.sprite = m_Config.Icon;
        IsLock = !SkinManager.Instance.CheckOwnSkin(m_Config);
        // Concatenating with an empty string turns the numeric price into text.
        Label_Price.text = string.Empty + m_Config.Price;

        UpdateSkinState();

        // This is captured after UpdateSkinState, so it holds m_SpriteBG[0] or [2], not the
        // prefab's default sprite. A later UpdateSkinState call does not refresh it.
        m_UnuseBG = Im_BG.sprite;
    }

    public void UpdateSkinState() {
        if (SkinManager.Instance.CheckOwnSkin(m_Config)) {
            Im_BG.sprite = m_SpriteBG[0];

            Label_State.gameObject.SetActive(true);
            Label_Price.gameObject.SetActive(false);
            m_SliderMission.gameObject.SetActive(false);
            Im_Video.gameObject.SetActive(false);
        }
        else {
            // Owned skins skip this switch. An unowned skin whose shop type matches none of these
            // cases keeps its current visuals.
            switch (m_Config.ShopType) {
                case ESkinShopType.Mission:
                    Im_BG.sprite = m_SpriteBG[2];

                    Label_State.gameObject.SetActive(false);
                    Label_Price.gameObject.SetActive(false);
                    m_SliderMission.gameObject.SetActive(true);
                    // Progress is the mission value divided by the target, for example 3 / 10 =
                    // 0.3. The Slider clamps the result to its own min and max.
                    m_SliderMission.value = (float)SkinManager.Instance.GetMissionValue(m_Config.UnlockType) / (float)m_Config.UnlockValue;
                    Im_Video.gameObject.SetActive(false);

                    break;
                case ESkinShopType.Coin:
                    Im_BG.sprite = m_SpriteBG[0];
                    // The price turns red when coins are short, for example 50 coins against a
                    // price of 80.
                    Label_Price.color = GameData.GetCoin() >= m_Config.Price ? Color.white : Color.red;

                    Label_State.gameObject.SetActive(false);
                    Label_Price.gameObject.SetActive(true);
                    m_SliderMission.gameObject.SetActive(false);
                    Im_Video.gameObject.SetActive(false);

                    break;
                case ESkinShopType.Video:
                    Im_BG.sprite = m_SpriteBG[2];

                    Label_State.gameObject.SetActive(false);
                    Label_Price.gameObject.SetActive(false);
                    m_SliderMission.gameObject.SetActive(false);
                    Im_Video.gameObject.SetActive(true);

                    break;
            }
        }
    }

    public void ButtonEvent_Select() {
        UIShop.Instance.SetSkinSelect(this);

        Common.PlaySoundEffect("Common:button");
    }
}
