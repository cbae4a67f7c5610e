/*
 * Checks how ShopSkinItem displays a skin according to its ownership, selection and shop type,
 * through its button, tick, labels, icon colour, background sprite and mission slider. Items are
 * built with Program.MakeShopItem from SkinConfigs made by a helper, while GameData and
 * SkinManager supply the owned list, coins and mission progress.
 */
using UnityEngine;
using Xunit;

public class ShopSkinItemTests
{
    /// <summary>
    /// The UIShop is created once for the class, not per test, so it outlives each PlayerPrefs
    /// wipe.
    /// </summary>
    static ShopSkinItemTests()
    {
        new GameObject("UIShop").AddComponent<UIShop>();
    }

    public ShopSkinItemTests()
    {
        PlayerPrefs.DeleteAll();
    }

    private static SkinConfig Skin(string key, ESkinShopType shopType)
    {
        // Price 200 and an unlock target of 10 are what the price colour and slider assertions
        // below are measured against.
        return new SkinConfig { Key = key, Price = 200, ShopType = shopType, UnlockType = ESkinUnlockType.Mission_LoginDays, UnlockValue = 10 };
    }

    [Fact]
    public void Select_ShowsTheSkinInUseAndDeselectsThePrevious()
    {
        GameData.SetSkinOwn("{\"Keys\":[\"Fish_Whale\"]}");
        ShopSkinItem inUse = Program.MakeShopItem(SkinSetting.Instance.DefaultSkin);
        ShopSkinItem owned = Program.MakeShopItem(Skin("Fish_Whale", ESkinShopType.Coin));

        string log = Output.Of(inUse.ButtonEvent_Select);
        Assert.Contains("play button", log);
        Assert.True(inUse.IsSelect);
        // The skin in use cannot be selected again, shows the tick and "In use", and uses
        // background sprite 1.
        Assert.False(inUse.m_Button.interactable);
        Assert.True(inUse.Im_Tick.gameObject.activeSelf);
        Assert.Equal("In use", inUse.Label_State.text);
        Assert.Same(inUse.m_SpriteBG[1], inUse.Im_BG.sprite);

        Output.Of(owned.ButtonEvent_Select);
        // Selecting another item deselects the previous one and re-enables its button.
        Assert.False(inUse.IsSelect);
        Assert.True(inUse.m_Button.interactable);
        Assert.True(owned.IsSelect);
        Assert.False(owned.Im_Tick.gameObject.activeSelf);
        // An owned skin that is not in use shows "Use" without a tick, on background sprite 0,
        // with its price hidden.
        Assert.Equal("Use", owned.Label_State.text);
        Assert.Same(owned.m_SpriteBG[0], owned.Im_BG.sprite);
        Assert.False(owned.IsLock);
        Assert.Equal(Color.white, owned.Im_Icon.color);
        Assert.False(owned.Label_Price.gameObject.activeSelf);
    }

    [Fact]
    public void Init_ShowsEachShopTypeOfAnUnownedSkin()
    {
        ShopSkinItem coin = Program.MakeShopItem(Skin("Fish_Coin", ESkinShopType.Coin));
        Assert.True(coin.IsLock);
        Assert.Equal(Color.gray, coin.Im_Icon.color);
        Assert.Equal("200", coin.Label_Price.text);
        // With 0 coins against price 200 the price shows red; after SetCoin(200) and
        // UpdateSkinState it turns white, so a balance equal to the price counts as affordable.
        Assert.Equal(Color.red, coin.Label_Price.color);
        Assert.True(coin.Label_Price.gameObject.activeSelf);
        Assert.False(coin.Label_State.gameObject.activeSelf);
        GameData.SetCoin(200, null);
        coin.UpdateSkinState();
        Assert.Equal(Color.white, coin.Label_Price.color);

        SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginDays, 3);
        ShopSkinItem mission = Program.MakeShopItem(Skin("Fish_Mission", ESkinShopType.Mission));
        // 3 of 10 login days gives a slider value of 0.3.
        Assert.Equal(0.3f, mission.m_SliderMission.value, 5);
        Assert.True(mission.m_SliderMission.gameObject.activeSelf);
        Assert.Same(mission.m_SpriteBG[2], mission.Im_BG.sprite);

        ShopSkinItem video = Program.MakeShopItem(Skin("Fish_Video", ESkinShopType.Video));
        Assert.True(video.Im_Video.gameObject.activeSelf);
        Assert.False(video.m_SliderMission.gameObject.activeSelf);
        // Selecting a locked video skin does not show the tick, and it shares background sprite 2
        // with mission skins.
        Output.Of(video.ButtonEvent_Select);
        Assert.False(video.Im_Tick.gameObject.activeSelf);
        Assert.Same(video.m_SpriteBG[2], video.Im_BG.sprite);
    }
}
