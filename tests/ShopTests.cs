/*
 * Drives the game's shop through a scripted test harness and checks coins, saved data, popups and
 * store calls after each step. Most tests boot a game, set the coin balance, open the shop from
 * the main menu and send click, wait, back and connectivity commands. After an action they read
 * the top popup, the shop's UI and the game data. Several then boot again on the same persistent
 * folder, so the asserts check only what was saved. Store outcomes are set up through the store's
 * test hooks before the click, and the recorded requests and owned purchases are inspected
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shop, coins and in-app purchases, and restoring purchases from the settings window.
public class ShopTests
{
    /// <summary>
    /// Boots a fresh game, sets the in-memory balance and opens the shop. The one-second wait lets
    /// the window open before its Shop component is looked up by name.
    /// </summary>
    static Shop OpenShop(int coins = 0)
    {
        TestGame.Boot();
        GameController.Coins = coins;
        TestGame.Do("click MainMenu OnShopButtonPressed", "wait 1");
        return EngineHost.Find("Shop").GetComponent<Shop>();
    }

    static string Text(Transform root, string path)
    {
        // Reads the Text component found under root by a slash-separated child path.
        return root.FindChild(path).GetComponent<Text>().text;
    }

    // The message and the title of the popup on top of the window stack.
    static string[] Popup()
    {
        // Checks that no engine exceptions were logged, so a popup raised while handling an error
        // can't pass unnoticed. It then requires the top window to be the common popup. The result
        // is message first, then title, the same order Locale returns.
        Assert.Empty(EngineHost.Exceptions);
        Transform popup = GameController.instance.PeekWindow().transform;
        Assert.Equal("p_CommonPopup", popup.name);
        return new string[] { Text(popup, "PopupBox/Text_CPmsg"), Text(popup, "PopupBox/Text_CPTitle") };
    }

    static string[] Locale(string message, string title)
    {
        // Resolves both keys through the current locale, so the expected strings follow whatever
        // language the game is running in.
        return new string[] { LocaleManager.instance.GetLocaleString(message), LocaleManager.instance.GetLocaleString(title) };
    }

    static string ModeStatuses()
    {
        // Joins the status fields of level ids 2 through 7 (Range(2, 6) yields six ids) with no
        // separator. All locked reads "000000" and all unlocked reads "111111".
        return string.Join("", Enumerable.Range(2, 6).Select(id => GameDataManager.instance.getlevelDataField(id, "status")));
    }

    [Fact]
    public void ShopTabsSwitchAndTheLastOneIsRemembered()
    {
        Shop shop = OpenShop();
        // Character is the default tab when no tab has been saved yet.
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [Shop] coins: 0", TestGame.State());
        Assert.True(shop.CharacterShopContainer.gameObject.activeSelf);
        Assert.False(shop.WeaponShopContainer.gameObject.activeSelf);

        TestGame.Do("click Shop OnWeaponTabSelected", "wait 1");
        Assert.False(shop.CharacterShopContainer.gameObject.activeSelf);
        Assert.True(shop.WeaponShopContainer.gameObject.activeSelf);
        // The tab buttons swap sprites, and the content containers switch along with them.
        Assert.Same(shop.TabSelectedImage, shop.WeaponTab.image.sprite);
        Assert.Same(shop.TabDeselectedImage, shop.CharacterTab.image.sprite);

        TestGame.Do("click Shop OnCoinTabSelected", "wait 1");
        Assert.False(shop.WeaponShopContainer.gameObject.activeSelf);
        Assert.True(shop.CoinShopContainer.gameObject.activeSelf);
        // The coin tab is stored as index 2, so the next opening of the shop starts there.
        Assert.Equal(2, PlayerPrefs.GetInt("ActivatedTab", 0));

        // Closing and reopening creates a new Shop instance, so the reference is fetched again.
        TestGame.Do("click Shop OnCloseBtnPressed", "wait 1", "click MainMenu OnShopButtonPressed", "wait 1");
        shop = EngineHost.Find("Shop").GetComponent<Shop>();
        Assert.True(shop.CoinShopContainer.gameObject.activeSelf);
        Assert.False(shop.CharacterShopContainer.gameObject.activeSelf);
    }

    [Fact]
    public void ShopListsShowPricesAndTheOwnedAndSelectedMarks()
    {
        Shop shop = OpenShop(30000);
        Transform characters = shop.CharacterShopContainer.GetChild(0);
        Transform coins = shop.CoinShopContainer.GetChild(0);
        // Coin prices use thousands separators, but the coin pack's value at the next assert is
        // shown without them.
        Assert.Equal("5,000", Text(characters, "Character-2-Root/btn-Character/Text-Price"));
        Assert.Equal("500,000", Text(characters, "Character-21-Root/btn-Character/Text-Price"));
        Assert.Equal("8,000", Text(shop.WeaponShopContainer.GetChild(0), "Health-4-Root/btn-Health/Text-Price"));
        Assert.Equal("200000", Text(coins, "Coin-3-Root/btn-Coin/Text-Value"));
        Assert.Equal("$4.99", Text(coins, "Coin-3-Root/btn-Coin/btn-Coin/Text-Price"));
        // Expected health bar height is 161 * 3 / 7 ≈ 69.0, computed in float because of 7f and
        // compared to 3 decimal places.
        Assert.Equal(161 * 3 / 7f, characters.FindChild("Character-7-Root/btn-Character/Image-Health/Image-HealthProgress").GetComponent<RectTransform>().rect.size.y, 3);
        Assert.Equal("30,000", shop.CoinsValue.text);

        // Buy character 2 and weapon 1; a new shop marks them selected and character 1 owned.
        TestGame.Do("click Shop OnCharacterSelected 2", "wait 1", "click Shop OnWeaponSelected 1", "wait 1", "back", "wait 1", "back", "wait 1", "back", "wait 1");
        // 30000 - 5000 (character 2) - 2000 (weapon 1) = 23000. The three backs close both
        // purchase popups and then the shop, leaving no windows.
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 23000", TestGame.State());
        TestGame.Do("click MainMenu OnShopButtonPressed", "wait 1");
        shop = EngineHost.Find("Shop").GetComponent<Shop>();
        characters = shop.CharacterShopContainer.GetChild(0);
        Transform owned = characters.FindChild("Character-1-Root");
        Transform selected = characters.FindChild("Character-2-Root");
        Transform weapon = shop.WeaponShopContainer.GetChild(0).FindChild("Weapon-1-Root");
        // Character 1 is owned from the start, so it shows the sold-out sprite and hides its
        // price.
        Assert.Same(shop.imgSoldOut, owned.FindChild("btn-Character/Image-Status").GetComponent<Image>().sprite);
        Assert.False(owned.FindChild("btn-Character/Text-Price").gameObject.activeSelf);
        // The selected item's first child is tinted with this color, and the same tint marks the
        // selected weapon.
        Assert.Equal(new Color(153 / 255f, 1f, 0.3f, 1f), selected.GetChild(0).GetComponent<Image>().color);
        Assert.True(selected.FindChild("btn-Character/Image-Status").gameObject.activeSelf);
        Assert.False(selected.FindChild("btn-Character/Image-Coins").gameObject.activeSelf);
        Assert.Equal(new Color(153 / 255f, 1f, 0.3f, 1f), weapon.GetChild(0).GetComponent<Image>().color);
        // An item that is neither owned nor selected keeps its price visible.
        Assert.True(characters.FindChild("Character-3-Root/btn-Character/Text-Price").gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Buys a, then b, then chooses a again (owned: free); coins start at exactly a + b, so they end at 0.
    [Theory]
    [InlineData("Character", 2, 5000, 3, 10000)]
    [InlineData("Weapon", 1, 2000, 4, 8000)]
    [InlineData("Health", 2, 4000, 3, 6000)]
    public void BuyingWithCoinsChargesOnceSavesAndSelects(string kind, int a, int priceA, int b, int priceB)
    {
        // In the Character case the balance starts at 5000 + 10000 = 15000, is 10000 after buying
        // a, and is 0 after buying b.
        Shop shop = OpenShop(priceA + priceB);
        string folder = Application.persistentDataPath;
        string click = "click Shop On" + kind + "Selected ";
        TestGame.Do(click + a, "wait 1");
        Assert.Equal(priceB, GameController.Coins);
        // "##,#" with the invariant culture gives "10,000", "8,000" or "6,000" for the three
        // cases.
        Assert.Equal(priceB.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), shop.CoinsValue.text);
        Assert.Equal(Locale("Text_inAppS", "Text_Congratulations"), Popup());
        TestGame.Do(click + b, "wait 1");
        Assert.Equal("0", shop.CoinsValue.text);
        TestGame.Do(click + a, "wait 1");
        // Each paid purchase leaves one popup. The third click, on the already owned a, adds no
        // popup and charges nothing.
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [p_CommonPopup, p_CommonPopup, Shop] coins: 0", TestGame.State());

        // Boots again on the same save folder, so the asserts below read only what was persisted.
        TestGame.Boot(folder);
        Assert.Equal(0, GameController.Coins);
        Assert.Equal(1, GameDataManager.instance.GetGameDataField(kind, a, "status"));
        Assert.Equal(1, GameDataManager.instance.GetGameDataField(kind, b, "status"));
        // Each kind stores its selection in a different place: characters in game data, weapons
        // and health in separate PlayerPrefs keys.
        int selection = kind == "Character" ? int.Parse(GameDataManager.instance.GetGameDataField("currentCharecter"))
            : PlayerPrefs.GetInt(kind == "Weapon" ? "current_helmet" : "current_health", 0);
        Assert.Equal(a, selection);
    }

    [Theory]
    [InlineData("Character", 2)]
    [InlineData("Weapon", 1)]
    [InlineData("Health", 1)]
    public void NotEnoughCoinsShowsThePopupAndChangesNothing(string kind, int id)
    {
        // 1999 is one coin short of weapon 1's 2000 and well below character 2's 5000.
        Shop shop = OpenShop(1999);
        TestGame.Do("click Shop On" + kind + "Selected " + id, "wait 1");
        Assert.Equal(Locale("Text_EnoughCoins", "Text_ALERT"), Popup());
        Assert.Equal(1999, GameController.Coins);
        // The persisted Coin field is still "0", because the starting balance was only set in
        // memory and the failed purchase saved nothing.
        Assert.Equal("0", GameDataManager.instance.GetGameDataField("Coin"));
        Assert.Equal(0, GameDataManager.instance.GetGameDataField(kind, id, "status"));
        Assert.Equal("1", GameDataManager.instance.GetGameDataField("currentCharecter"));
        // The sum being 0 means neither the weapon nor the health selection was set.
        Assert.Equal(0, PlayerPrefs.GetInt("current_helmet", 0) + PlayerPrefs.GetInt("current_health", 0));
    }

    [Theory]
    [InlineData(true, false, "Text_inAppF", "Text_Oops")]
    [InlineData(false, false, "common_msg_1", "txt_note")]
    [InlineData(true, true, "Text_inAppS", "Text_Congratulations")]
    public void BuyingACoinPackGoesThroughTheStore(bool online, bool storeSucceeds, string message, string title)
    {
        Shop shop = OpenShop(1000);
        string folder = Application.persistentDataPath;
        TestGame.Do(online ? "online" : "offline");
        if (storeSucceeds)
        {
            // Without this hook the store fails the next purchase. Only the online cases reach the
            // store, so the hook is only enabled for an online case.
            GoogleIAB.TestMakeNextPurchaseSucceed();
        }
        TestGame.Do("click Shop OnCoinSelected 3", "wait 1");
        Assert.Equal(Locale(message, title), Popup());
        // Pack 3 is requested under the store id "p8". Offline, the store is never called.
        Assert.Equal(online ? new List<string> { "p8" } : new List<string>(), GoogleIAB.PurchaseRequests);
        // Even a successful pack purchase leaves no owned purchase behind in the store.
        Assert.Empty(GoogleIAB.OwnedPurchases);
        // 1000 + 200000 (pack 3's value shown in the list) = 201,000.
        Assert.Equal(storeSucceeds ? "201,000" : "1,000", shop.CoinsValue.text);
        // A successful pack purchase also hides the remove-ads text, and RemoveAds is saved as "1"
        // (checked after the reboot).
        Assert.Equal(!storeSucceeds, shop.TextRemoveAllAd.activeSelf);

        TestGame.Boot(folder);
        // A failed case reboots to 0 rather than 1000, because the opening balance was never
        // saved.
        Assert.Equal(storeSucceeds ? 201000 : 0, GameController.Coins);
        Assert.Equal(storeSucceeds ? "1" : "0", GameDataManager.instance.GetGameDataField("RemoveAds"));
    }

    // Non-consumable: even when the store takes the payment, the verification server can't be reached here.
    [Theory]
    [InlineData(true, false, "Text_inAppF")]
    [InlineData(true, true, "Text_inAppF")]
    [InlineData(false, false, "common_msg_1")]
    public void UnlockAllFailsUnlessVerified(bool online, bool storeSucceeds, string message)
    {
        OpenShop();
        TestGame.Do(online ? "online" : "offline");
        if (storeSucceeds)
        {
            GoogleIAB.TestMakeNextPurchaseSucceed();
        }
        // The long wait gives the whole purchase flow time to finish before the state is checked.
        TestGame.Do("click btn-UnlockAll OnBuyButtonPressed", "wait 11");
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [p_CommonPopup, Shop] coins: 0", TestGame.State());
        Assert.Equal(LocaleManager.instance.GetLocaleString(message), Popup()[0]);
        // When the store succeeds, the purchase stays owned in the store even though the game
        // shows failure.
        Assert.Equal(storeSucceeds ? 1 : 0, GoogleIAB.OwnedPurchases.Count);
        // No owned purchase carries the payload saved under "developerPayload".
        Assert.All(GoogleIAB.OwnedPurchases, p => Assert.NotEqual(PlayerPrefs.GetString("developerPayload"), p.developerPayload));
        // No mode is unlocked and ads are not removed in any case.
        Assert.Equal("000000", ModeStatuses());
        Assert.Equal("0", GameDataManager.instance.GetGameDataField("RemoveAds"));
    }

    [Fact]
    public void IAPManagerDemoButtonsCallIAPManagerAndOfflineModeDoesNotBuy()
    {
        TestGame.Boot();
        // Adding the demo object makes its GUI buttons reachable through the "gui" commands below.
        new GameObject("IAPManagerDemo", typeof(IAPManagerDemo));
        IAPManager manager = IAPManager.instance;
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the store and purchase log lines can be checked. The
        // finally block restores the console and clears the offline flag so later tests don't
        // inherit either.
        Console.SetOut(output);
        try
        {
            TestGame.Do("gui Init", "gui Init Skus", "gui Offline Mode : False");
            // The button is labelled with the current value, False, and pressing it switches
            // offline mode on.
            Assert.True(Constants.INAPPOFFILINEMODE);
            TestGame.Do("gui Purchase", "gui consume");
        }
        finally
        {
            Console.SetOut(console);
            Constants.INAPPOFFILINEMODE = false;
        }
        // Creating the demo object did not replace the existing IAPManager singleton.
        Assert.Same(manager, IAPManager.instance);
        // The single store request made is for the item saved as the one currently being
        // purchased.
        Assert.Equal(PlayerPrefs.GetString("CurrentPurchasingItem"), Assert.Single(GoogleIAB.PurchaseRequests));
        Assert.Contains("GoogleIAB.init", output.ToString());
        Assert.Contains("GoogleIAB.consumeProduct android.test.purchased", output.ToString());
        Assert.DoesNotContain("InApp SuccessFully", output.ToString());
        // Split gives one more piece than there are matches: "x InApp Failed y InApp Failed z"
        // splits into 3 pieces, so exactly 2 failures were logged.
        Assert.Equal(2, output.ToString().Split("InApp Failed").Length - 1);
    }

    [Theory]
    [InlineData(true, true, "Text_inAppS", "111111")]
    [InlineData(true, false, "Text_RestoreNone", "000000")]
    [InlineData(false, true, "common_msg_1", "000000")]
    public void RestoreGrantsUnlockAllWhenTheStoreHoldsIt(bool online, bool owned, string message, string modes)
    {
        // Boot returns the save folder so the second boot below can reuse it.
        string folder = TestGame.Boot();
        if (owned)
        {
            // Puts an UnlockAll purchase with an encrypted payload into the store before the
            // restore runs.
            GoogleIAB.TestAddOwnedPurchase(UnlockAll.gameId, DataEncryptor.Encrypt("nonabcxyz123"));
        }
        TestGame.Do(online ? "online" : "offline", "click MainMenu OnSettingsButtonPressed", "wait 1", "click Settings OnRestoreButtonPressed", "wait 1");
        Assert.Equal(LocaleManager.instance.GetLocaleString(message), Popup()[0]);
        // Restoring leaves the store's owned purchase in place.
        Assert.Equal(owned ? 1 : 0, GoogleIAB.OwnedPurchases.Count);

        // The next start reads the grant back, and its launch query no longer reports to the restore.
        TestGame.Boot(folder);
        Assert.Equal("screens: [Prefabs/MainMenu] windows: [] coins: 0", TestGame.State());
        Assert.Equal(modes, ModeStatuses());
        // The UnlockAll grant also sets RemoveAds and Score2x, so both match the first mode
        // status.
        Assert.Equal(modes.Substring(0, 1), GameDataManager.instance.GetGameDataField("RemoveAds"));
        Assert.Equal(modes.Substring(0, 1), GameDataManager.instance.GetGameDataField("Score2x"));
    }
}
