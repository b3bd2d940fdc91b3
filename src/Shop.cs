/*
 * Runs the shop screen, which has three tabs: characters, weapons with health items, and coin
 * packs. Awake parses the in-app XML resource and restores the last open tab, and Start fills
 * every tile from GameDataManager and that XML. The tile handlers charge the shared
 * GameController.Coins balance when an item is not yet owned, then move the highlight from the old
 * choice to the new one and store the choice. Coin packs go through a coroutine that calls
 * IAPManager; its callback either credits the rewards listed in the XML or shows a failure message
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
public class Shop : MonoBehaviour
{
    /// <summary>
    /// Holds the id as a string so it can be compared with the XML "sku" attribute.
    /// </summary>
    private string PurchaseProductId = string.Empty;
    private string RewardType = string.Empty;
    /// <summary>
    /// The numeric values match the int stored under the "ActivatedTab" PlayerPrefs key, which
    /// Awake and the tab handlers read back.
    /// </summary>
    public enum ShopContainer
    {
        CharacterTab = 0,
        WeaponTab = 1,
        CoinTab = 2,

    }
    #region declaration
    public Transform CharacterShopContainer;
    public Transform WeaponShopContainer;
    public Transform CoinShopContainer;

    public Text CoinsValue;
    public Button CharacterTab;
    public Button WeaponTab;
    public Button CoinTab;

    public Sprite TabSelectedImage;
    public Sprite TabDeselectedImage;

    public Sprite imgDone;
    public Sprite imgUndone;
    public Sprite imgSoldOut;
    public GameObject TextRemoveAllAd;


    /// <summary>
    /// Tracks the tab button that currently shows TabSelectedImage, so ActivateTab can restore its
    /// sprite before highlighting another tab.
    /// </summary>
    private Button CurrentActivatedTab;
    /// <summary>
    /// The container that is currently visible, so ActivateTab can hide it before showing another;
    /// it is null until the first call.
    /// </summary>
    private Transform CurrentActivatedContainer;

    private ShopContainer currentSelectedTab;

    /// <summary>
    /// Parsed once in Awake and read by initCoinShop and OnPurchaseSuccessful, so Awake must run
    /// before either of them.
    /// </summary>
    private XDocument PurchaseRewardXml;

    private float PurchaseProductPrice;

    private int coinIDD;

    #endregion

    #region MonoBehaviourMethods
    void Awake()
    {
        // Resources.Load returns a TextAsset here, and ToString gives its raw text for
        // XDocument.Parse. A missing resource makes this line throw before any tab is activated.
        PurchaseRewardXml = XDocument.Parse(Resources.Load("Xmls/InApp/InAppCoins").ToString());

        // Restores the tab that was open last time. A stored value outside 0 to 2 matches no case,
        // so no container is activated and CurrentActivatedContainer stays null.
        switch (PlayerPrefs.GetInt("ActivatedTab", 0))
        {
            case 0: ActivateTab(ShopContainer.CharacterTab); break;
            case 1: ActivateTab(ShopContainer.WeaponTab); break;
            case 2: ActivateTab(ShopContainer.CoinTab); break;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Single touch only, so two tiles cannot be pressed in the same frame.
        Input.multiTouchEnabled = false;
        // Runs after Awake has loaded PurchaseRewardXml, which initCoinShop reads.
        initCoinShop();
        initCharacterShop();
        initWeaponData();
        initHealthData();
        // If ads were already removed, the "remove ads" label is hidden as soon as the shop opens.
        if (GameController.RemoveAds == 1)
        {
            TextRemoveAllAd.SetActive(false);
        }
    }
    #endregion

    #region eventHandlers
    public void OnCharacterTabSelected()
    {
        // Tapping the tab that is already open does nothing because the stored tab id is compared
        // first. The 0.5 second touch lock stops a double tap from switching twice.
        if (GameController.instance.isTouchAvailable && PlayerPrefs.GetInt("ActivatedTab", 0) != (int)ShopContainer.CharacterTab)
        {
            GameController.instance.DisableTouchForDelay(0.5f);
            ActivateTab(ShopContainer.CharacterTab);
        }
    }
    public void OnWeaponTabSelected()
    {
        if (GameController.instance.isTouchAvailable && PlayerPrefs.GetInt("ActivatedTab", 0) != (int)ShopContainer.WeaponTab)
        {
            GameController.instance.DisableTouchForDelay(0.5f);
            ActivateTab(ShopContainer.WeaponTab);
        }
    }
    public void OnCoinTabSelected()
    {
        if (GameController.instance.isTouchAvailable && PlayerPrefs.GetInt("ActivatedTab", 0) != (int)ShopContainer.CoinTab)
        {
            GameController.instance.DisableTouchForDelay(0.5f);
            ActivateTab(ShopContainer.CoinTab);
        }
    }

    /// <summary>
    /// A tap on an unowned character buys it when GameController.Coins covers obj.unlockValue. An
    /// owned one is simply selected. Tapping the current character does nothing.
    /// </summary>
    public void OnCharacterSelected(int charID)
    {
        if (GameController.instance.isTouchAvailable)
        {
            int current_charecter = GamePlayController.instance.currentcharacter;
            if (charID != current_charecter)
            {
                GameController.instance.DisableTouchForDelay(0.5f);

                {
                    CharacterData obj = GameDataManager.instance.GetCharacterInfo(charID);
                    // status 1 means owned. Otherwise the balance must be at least the price. For
                    // example, with 1,200 coins a character priced at 1,500 falls through to the
                    // "not enough coins" alert.
                    if (obj.status == 1 || GameController.Coins >= obj.unlockValue)
                    {
                        if (GameController.instance.isSoundEnabled)
                        {
                            string path3 = "Content/Character-" + charID + "-Root/btn-Character";
                            CharacterShopContainer.FindChild(path3).gameObject.transform.GetComponent<AudioSource>().Play();
                        }
                        // Only an unowned character is charged. Coins are deducted, the label is
                        // refreshed and the balance is pushed through
                        // UpdateGameCurrencyFromConstans before the congratulation message is
                        // shown.
                        if (obj.status == 0)
                        {
                            GameController.Coins -= obj.unlockValue;
                            CoinsValue.text = GameController.Coins.ToString();
                            GameController.instance.UpdateGameCurrencyFromConstans ();
                            string message1 = LocaleManager.instance.GetLocaleString ("Text_inAppS");
                            string title1 = LocaleManager.instance.GetLocaleString ("Text_Congratulations");
                            GameController.instance.ShowMessage (message1, title1, false, string.Empty);

                        }
                        // Both tiles are found by name under the container's first child, so tile
                        // names must follow "Character-<id>-Root".
                        Transform transform1 = this.CharacterShopContainer.GetChild(0).FindChild("Character-" + current_charecter.ToString() + "-Root");
                        Transform transform2 = this.CharacterShopContainer.GetChild(0).FindChild("Character-" + charID.ToString() + "-Root");

                        // The previous character's tile gets a white tint again and shows the
                        // imgSoldOut status sprite, the same look initCharacterShop gives owned
                        // characters that are not selected.
                        transform1.GetChild(0).GetComponent<Image>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1f);
                        transform1.FindChild("btn-Character/Text-Price").gameObject.SetActive(false);
                        transform1.FindChild("btn-Character/Image-Coins").gameObject.SetActive(false);
                        transform1.FindChild("btn-Character/Image-Status").gameObject.SetActive(true);
                        Image imgTrans1 = transform1.FindChild("btn-Character/Image-Status").GetComponent<Image>();
                        imgTrans1.sprite = imgSoldOut;
                        imgTrans1.SetNativeSize();
                        imgTrans1.gameObject.SetActive(true);

                        // The newly selected tile hides its price and coin icon, gets the
                        // selection tint and shows imgDone.
                        transform2.FindChild("btn-Character/Text-Price").gameObject.SetActive(false);
                        transform2.FindChild("btn-Character/Image-Coins").gameObject.SetActive(false);
                        transform2.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                        Image imgTrans = transform2.FindChild("btn-Character/Image-Status").GetComponent<Image>();
                        imgTrans.sprite = imgDone;
                        imgTrans.SetNativeSize();
                        imgTrans.gameObject.SetActive(true);
                        GamePlayController.instance.currentcharacter = charID;
                        // Reads the stored health of the new character. The value kept in
                        // GamePlayController is one more than that, so a stored health of 4
                        // becomes 5.
                        int characterHealth = GameDataManager.instance.GetGameDataField("Character",
                                                                GamePlayController.instance.currentcharacter, "health");
                        GamePlayController.instance.currenrCharacterHealth = characterHealth + 1;
                        // Stores the selection under the "currentCharecter" game data field, using
                        // that exact spelling.
                        GameDataManager.instance.setGameDataField("currentCharecter", charID.ToString());
                        GameDataManager.instance.setPowerCount("Character", GamePlayController.instance.currentcharacter, 1);
                    }
                    else
                    {
                        string message = LocaleManager.instance.GetLocaleString ("Text_EnoughCoins");
                        string title = LocaleManager.instance.GetLocaleString ("Text_ALERT");
                        GameController.instance.ShowMessage (message, title, false, string.Empty);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Follows the same buy-or-select flow as OnCharacterSelected for weapons. A current weapon id
    /// of 0 means nothing was equipped, so there is no previous tile to reset.
    /// </summary>
    public void OnWeaponSelected(int WeaponID)
    {
        if (GameController.instance.isTouchAvailable)
        {
            int current_Weapon = GamePlayController.instance.current_helmet_weapon;
            if (WeaponID != current_Weapon)
            {
                GameController.instance.DisableTouchForDelay(0.5f);

                {
                    WeaponData obj = GameDataManager.instance.GetWeaponData(WeaponID);
                    if (obj.status == 1 || GameController.Coins >= obj.unlockValue)
                    {
                        if (obj.status == 0)
                        {
                            GameController.Coins -= obj.unlockValue;
                            CoinsValue.text = GameController.Coins.ToString();
                            GameController.instance.UpdateGameCurrencyFromConstans ();
                            string message1 = LocaleManager.instance.GetLocaleString ("Text_inAppS");
                            string title1 = LocaleManager.instance.GetLocaleString ("Text_Congratulations");
                            GameController.instance.ShowMessage (message1, title1, false, string.Empty);

                        }
                        // Tile ids start at 1, so when the current weapon is 0 there is no
                        // "Weapon-0-Root" tile to look up.
                        if (GamePlayController.instance.current_helmet_weapon != 0)
                        {
                            Transform transform1 = this.WeaponShopContainer.GetChild(0).FindChild("Weapon-" + current_Weapon.ToString() + "-Root");
                            transform1.GetChild(0).GetComponent<Image>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1f);
                            transform1.FindChild("btn-Weapon/Text-Price").gameObject.SetActive(false);
                            transform1.FindChild("btn-Weapon/Image-Coins").gameObject.SetActive(false);
                            transform1.FindChild("btn-Weapon/Image-Status").gameObject.SetActive(true);
                            Image imgTrans1 = transform1.FindChild("btn-Weapon/Image-Status").GetComponent<Image>();
                            imgTrans1.sprite = imgSoldOut;
                            imgTrans1.SetNativeSize();
                            imgTrans1.gameObject.SetActive(true);
                        }
                        Transform transform2 = this.WeaponShopContainer.GetChild(0).FindChild("Weapon-" + WeaponID.ToString() + "-Root");
                        transform2.FindChild("btn-Weapon/Text-Price").gameObject.SetActive(false);
                        transform2.FindChild("btn-Weapon/Image-Coins").gameObject.SetActive(false);
                        transform2.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                        Image imgTrans = transform2.FindChild("btn-Weapon/Image-Status").GetComponent<Image>();
                        imgTrans.sprite = imgDone;
                        imgTrans.SetNativeSize();
                        imgTrans.gameObject.SetActive(true);

                        GamePlayController.instance.current_helmet_weapon = WeaponID;
                        // The chosen weapon is stored in PlayerPrefs under "current_helmet", not
                        // in the game data fields used for characters.
                        PlayerPrefs.SetInt("current_helmet", WeaponID);
                        GameDataManager.instance.setPowerCount("Weapon", GamePlayController.instance.current_helmet_weapon, 1);
                    }
                    else
                    {
                        string message = LocaleManager.instance.GetLocaleString ("Text_EnoughCoins");
                        string title = LocaleManager.instance.GetLocaleString ("Text_ALERT");
                        GameController.instance.ShowMessage (message, title, false, string.Empty);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Follows the same buy-or-select flow for health items. Their tiles sit in the weapon
    /// container, next to the weapon tiles.
    /// </summary>
    public void OnHealthSelected(int HealthID)
    {
        if (GameController.instance.isTouchAvailable)
        {
            int current_health = GamePlayController.instance.current_health_power;
            if (HealthID != current_health)
            {
                GameController.instance.DisableTouchForDelay(0.5f);

                {
                    HealthData obj = GameDataManager.instance.GetHealthData(HealthID);
                    if (obj.status == 1 || GameController.Coins >= obj.unlockValue)
                    {
                        if (obj.status == 0)
                        {
                            GameController.Coins -= obj.unlockValue;
                            CoinsValue.text = GameController.Coins.ToString();
                            GameController.instance.UpdateGameCurrencyFromConstans ();
                            string message1 = LocaleManager.instance.GetLocaleString ("Text_inAppS");
                            string title1 = LocaleManager.instance.GetLocaleString ("Text_Congratulations");
                            GameController.instance.ShowMessage (message1, title1, false, string.Empty);

                        }
                        if (GamePlayController.instance.current_health_power != 0)
                        {
                            // Health tiles are looked up under WeaponShopContainer, and
                            // initHealthData looks them up in the same place.
                            Transform transform1 = this.WeaponShopContainer.GetChild(0).FindChild("Health-" + current_health.ToString() + "-Root");
                            transform1.GetChild(0).GetComponent<Image>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1f);
                            transform1.FindChild("btn-Health/Text-Price").gameObject.SetActive(false);
                            transform1.FindChild("btn-Health/Image-Coins").gameObject.SetActive(false);
                            transform1.FindChild("btn-Health/Image-Status").gameObject.SetActive(true);
                            Image imgTrans1 = transform1.FindChild("btn-Health/Image-Status").GetComponent<Image>();
                            imgTrans1.sprite = imgSoldOut;
                            imgTrans1.SetNativeSize();
                            imgTrans1.gameObject.SetActive(true);
                        }
                        Transform transform2 = this.WeaponShopContainer.GetChild(0).FindChild("Health-" + HealthID.ToString() + "-Root");
                        transform2.FindChild("btn-Health/Text-Price").gameObject.SetActive(false);
                        transform2.FindChild("btn-Health/Image-Coins").gameObject.SetActive(false);
                        transform2.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                        Image imgTrans = transform2.FindChild("btn-Health/Image-Status").GetComponent<Image>();
                        imgTrans.sprite = imgDone;
                        imgTrans.SetNativeSize();
                        imgTrans.gameObject.SetActive(true);

                        GamePlayController.instance.current_health_power = HealthID;
                        // The chosen health item is stored in PlayerPrefs under "current_health".
                        PlayerPrefs.SetInt("current_health", HealthID);
                        GameDataManager.instance.setPowerCount("Health", GamePlayController.instance.current_health_power, 1);
                    }
                    else
                    {
                        string message = LocaleManager.instance.GetLocaleString ("Text_EnoughCoins");
                        string title = LocaleManager.instance.GetLocaleString ("Text_ALERT");
                        GameController.instance.ShowMessage (message, title, false, string.Empty);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Maps a coin tile id to a store SKU. Ids 1 to 5 use fixed SKUs, and any other id keeps the
    /// prefix plus the id. For the reward to be credited, the SKU must equal a "sku" attribute in
    /// the in-app XML.
    /// </summary>
    public void OnCoinSelected(int coinID)
    {
        string productName = "com.lannolin.fs.coin" + coinID;

        if (coinID == 1) {
            productName = "p1";
        } else if(coinID == 2) {
            productName = "p7";
        } else if(coinID == 3) {
            productName = "p8";
        } else if(coinID == 4) {
            productName = "p10";
        } else if(coinID == 5) {
            productName = "p11";
        }
        Debug.LogError ("PurchaseProduct sku : "+productName);
        // The coroutine runs at once up to its first yield. With no internet connection, the
        // notice is therefore shown before the touch lock below is applied.
        StartCoroutine(PurchaseProduct(productName,true));
        GameController.instance.DisableTouchForDelay(0.5f);
    }
    #endregion

    /// <summary>
    /// Hides the previous container and resets the previous tab sprite, then shows the requested
    /// container and highlights its tab. It records both as current and stores the tab id in
    /// PlayerPrefs, which the tab handlers compare against.
    /// </summary>
    void ActivateTab(ShopContainer currentTab)
    {
        //Deactivate the active container
        if (CurrentActivatedContainer != null)
        {
            CurrentActivatedContainer.gameObject.SetActive(false);
        }
        //Deactivate the active Tab
        if (CurrentActivatedTab != null)
        {
            CurrentActivatedTab.image.sprite = TabDeselectedImage;
        }

        //activate the respective tab
        switch (currentTab)
        {
            case ShopContainer.CharacterTab:
                {
                    CharacterShopContainer.gameObject.SetActive(true);
                    CurrentActivatedContainer = CharacterShopContainer;
                    CurrentActivatedTab = CharacterTab;
                    CharacterTab.image.sprite = TabSelectedImage;

                    PlayerPrefs.SetInt("ActivatedTab", (int)ShopContainer.CharacterTab);
                    break;
                }
            case ShopContainer.WeaponTab:
                {
                    WeaponShopContainer.gameObject.SetActive(true);
                    CurrentActivatedContainer = WeaponShopContainer;
                    CurrentActivatedTab = WeaponTab;
                    WeaponTab.image.sprite = TabSelectedImage;

                    PlayerPrefs.SetInt("ActivatedTab", (int)ShopContainer.WeaponTab);
                    break;
                }
            case ShopContainer.CoinTab:
                {
                    CoinShopContainer.gameObject.SetActive(true);
                    CurrentActivatedContainer = CoinShopContainer;
                    CurrentActivatedTab = CoinTab;
                    CoinTab.image.sprite = TabSelectedImage;

                    PlayerPrefs.SetInt("ActivatedTab", (int)ShopContainer.CoinTab);
                    break;
                }
        }
    }
    #region ResponseCallbacks
    public void OnCloseBtnPressed()
    {
        // Hands closing over to GameController with true as its argument.
        GameController.instance.OnCloseButtonPressed (true);
    }
    public void OnFreeCoinsBtnPressed()
    {
        GameController.instance.DisableTouchForDelay(0.5f);
        // The FreeCoins window is created from a Resources prefab and pushed onto GameController's
        // window stack, above the shop.
        GameObject newWindow = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/FreeCoins");
        GameController.instance.PushWindow(newWindow);
    }

    void initCoinShop()
    {
        // Shows the current shared coin balance. The purchase handlers update this same label.
        CoinsValue.text = GameController.Coins.ToString();

        Transform coinShopContainer = CoinShopContainer.GetChild(0);

        // Only products whose "inapptype" attribute is "Coin" are shown. A product without that
        // attribute makes Attribute return null, and reading Value on it throws.
        var products = PurchaseRewardXml.Descendants("product").Where(item => item.Attribute("inapptype").Value == "Coin");
        string sku = string.Empty;
        string price = string.Empty;
        string searchType = "sku";
        int productID = 1;
        // Products are matched to tiles in XML document order, so the first Coin product fills
        // "Coin-1-Root", the second fills "Coin-2-Root", and so on. The XML must not list more
        // Coin products than there are tiles, or FindChild returns null for the extra ones.
        foreach (var product in products)
        {
            sku = product.Attribute(searchType).Value;
            price = product.Attribute("price").Value;

            Transform childShop = coinShopContainer.FindChild("Coin-" + productID + "-Root");
            childShop.FindChild("btn-Coin/Text-Value").GetComponent<Text>().text = product.Attribute("value").Value;
            // The price text is copied verbatim from the XML "price" attribute and is not
            // reformatted.
            childShop.FindChild("btn-Coin/btn-Coin/Text-Price").GetComponent<Text>().text = product.Attribute("price").Value;

            productID++;
        }

    }
    void initCharacterShop()
    {
        // Expects exactly 21 character tiles named "Character-1-Root" to "Character-21-Root", each
        // with matching data in GameDataManager.
        for (int index = 1; index <= 21; index++)
        {
            CharacterData data = GameDataManager.instance.GetCharacterInfo(index);

            Transform characterRoot = this.CharacterShopContainer.GetChild(0).FindChild("Character-" + index.ToString() + "-Root");

            // The "##,#" format with the invariant culture groups thousands with commas, so 15000
            // shows as "15,000". Because every digit is optional, a price of 0 gives an empty
            // string.
            characterRoot.FindChild("btn-Character/Text-Price").GetComponent<Text>().text = data.unlockValue.ToString("##,#", CultureInfo.InvariantCulture);

            RectTransform healthTrans = characterRoot.FindChild("btn-Character/Image-Health/Image-HealthProgress").GetComponent<RectTransform>();
            // Scales the health bar to a full height of 161 for a health of 7. For example, health
            // 3 gives 161 * 3 / 7 = 69, and health 0 gives a zero-height bar.
            float barHeight = 161 * data.health / 7f;

            GamePlayController.instance.SetSize(healthTrans, new Vector2(healthTrans.rect.size.x, barHeight));

            // Unowned tiles keep their price and coin icon. Owned tiles hide them, and the current
            // one is also tinted.
            if (data.status == 1)
            {
                // The selected character keeps whatever sprite Image-Status already has. Other
                // owned characters get imgSoldOut.
                if (GamePlayController.instance.currentcharacter == index)
                {
                    characterRoot.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                    characterRoot.FindChild("btn-Character/Text-Price").gameObject.SetActive(false);
                    characterRoot.FindChild("btn-Character/Image-Coins").gameObject.SetActive(false);
                    characterRoot.FindChild("btn-Character/Image-Status").gameObject.SetActive(true);
                }
                else
                {
                    characterRoot.FindChild("btn-Character/Text-Price").gameObject.SetActive(false);
                    characterRoot.FindChild("btn-Character/Image-Coins").gameObject.SetActive(false);

                    Image imgTrans = characterRoot.FindChild("btn-Character/Image-Status").GetComponent<Image>();
                    imgTrans.sprite = imgSoldOut;
                    imgTrans.SetNativeSize();
                    imgTrans.gameObject.SetActive(true);
                }
            }
        }
    }
    void initWeaponData()
    {
        Transform weaponShopContainer = WeaponShopContainer.GetChild(0);

        // Expects weapon tiles 1 to 4. The current weapon is tinted, other owned weapons show
        // imgSoldOut, and unowned ones keep their price.
        for (int index = 1; index <= 4; index++)
        {
            WeaponData data = GameDataManager.instance.GetWeaponData(index);

            Transform childShop = weaponShopContainer.FindChild("Weapon-" + index + "-Root");

            childShop.FindChild("btn-Weapon/Text-Price").GetComponent<Text>().text = data.unlockValue.ToString("##,#", CultureInfo.InvariantCulture);
            if (data.status == 1)
            {
                if (GamePlayController.instance.current_helmet_weapon == index)
                {
                    childShop.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                    childShop.FindChild("btn-Weapon/Text-Price").gameObject.SetActive(false);
                    childShop.FindChild("btn-Weapon/Image-Coins").gameObject.SetActive(false);
                    childShop.FindChild("btn-Weapon/Image-Status").gameObject.SetActive(true);
                }
                else
                {
                    childShop.FindChild("btn-Weapon/Text-Price").gameObject.SetActive(false);
                    childShop.FindChild("btn-Weapon/Image-Coins").gameObject.SetActive(false);

                    Image imgTrans = childShop.FindChild("btn-Weapon/Image-Status").GetComponent<Image>();
                    imgTrans.sprite = imgSoldOut;
                    imgTrans.SetNativeSize();
                    imgTrans.gameObject.SetActive(true);

                }
            }

        }
    }

    void initHealthData()
    {
        // Health tiles share the weapon container's first child with the weapon tiles, which is
        // why the local variable reuses that name.
        Transform weaponShopContainer = WeaponShopContainer.GetChild(0);

        // Same layout rules as initWeaponData, applied to health tiles 1 to 4 and
        // GamePlayController.current_health_power.
        for (int index = 1; index <= 4; index++)
        {
            HealthData data = GameDataManager.instance.GetHealthData(index);

            Transform childShop = weaponShopContainer.FindChild("Health-" + index + "-Root");

            childShop.FindChild("btn-Health/Text-Price").GetComponent<Text>().text = data.unlockValue.ToString("##,#", CultureInfo.InvariantCulture);
            if (data.status == 1)
            {
                if (GamePlayController.instance.current_health_power == index)
                {
                    childShop.GetChild(0).GetComponent<Image>().color = new Color(153 / 255f, 255 / 255f, 0.3f, 1f);
                    childShop.FindChild("btn-Health/Text-Price").gameObject.SetActive(false);
                    childShop.FindChild("btn-Health/Image-Coins").gameObject.SetActive(false);
                    childShop.FindChild("btn-Health/Image-Status").gameObject.SetActive(true);
                }
                else
                {
                    childShop.FindChild("btn-Health/Text-Price").gameObject.SetActive(false);
                    childShop.FindChild("btn-Health/Image-Coins").gameObject.SetActive(false);

                    Image imgTrans = childShop.FindChild("btn-Health/Image-Status").GetComponent<Image>();
                    imgTrans.sprite = imgSoldOut;
                    imgTrans.SetNativeSize();
                    imgTrans.gameObject.SetActive(true);

                }
            }
        }
    }


    /// <summary>
    /// Checks for a connection, waits half a second, then starts the store purchase. The result
    /// arrives later through the lambda passed to IAPManager.
    /// </summary>
    IEnumerator PurchaseProduct(string inAppID, bool isConsumable = true)
    {
        if (GameController.instance.isInternetAvailable())
        {
            yield return new WaitForSeconds(0.5f);
            Debug.LogError ("PurchaseProduct inAppID : "+inAppID);
            // The lambda captures this flag, so if the store reports failure more than once for
            // this purchase call, the failure message is only shown the first time.
            bool isShowErr = true;
            IAPManager.instance.purchaseProduct(inAppID, isConsumable, (didSucceded, _inAppID) =>
            {
                Debug.LogError ("PurchaseProduct didSucceded : "+didSucceded);
                if (didSucceded)
                {
                    // The SKU reported back by the store is used for the reward lookup, not the
                    // one that was requested.
                    OnPurchaseSuccessful(_inAppID);

                }
                else
                {
                    if (isShowErr)
                    {
                        isShowErr = false;
                        OnPurchaseFail(_inAppID);
                    }
                }
            });
        }
        else
        {
            // With no internet connection, nothing is requested from the store and only the
            // localized notice is shown.
            string message = LocaleManager.instance.GetLocaleString ("common_msg_1");
            string title = LocaleManager.instance.GetLocaleString ("txt_note");
            GameController.instance.ShowMessage (message, title, false, string.Empty);
        }
    }


    void OnPurchaseSuccessful(string inAppID)
    {
        Debug.LogError ("InApp SuccessFully Completed for : "+ inAppID);
        // Any successful purchase here also sets RemoveAds in both the stored game data and the
        // static flag, and hides the label that Start would otherwise show.
        GameDataManager.instance.setGameDataField("RemoveAds", "1");
        GameController.RemoveAds = 1;
        TextRemoveAllAd.SetActive(false);
        // Selects the XML products whose "sku" equals the purchased id. An unknown id selects
        // nothing, so no coins are added, but the congratulation message is still shown.
        var products = PurchaseRewardXml.Descendants("product").Where(item => item.Attribute("sku").Value == inAppID);
        string reward = string.Empty;

        // Every reward element under the matching products is added. For example, two reward
        // elements with values 500 and 100 add 600 coins, and the label and stored currency are
        // refreshed after each one.
        foreach (var product in products.Descendants("reward"))
        {
            reward = product.Attribute("value").Value;
            print("price : " + reward);
            // int.Parse throws if a reward value is not a whole number, which stops the loop
            // before the message is shown.
            GameController.Coins += int.Parse(reward);
            CoinsValue.text = GameController.Coins.ToString();
            GameController.instance.UpdateGameCurrencyFromConstans ();
        }

        string message = LocaleManager.instance.GetLocaleString ("Text_inAppS");
        string title = LocaleManager.instance.GetLocaleString ("Text_Congratulations");
        GameController.instance.ShowMessage (message, title, false, string.Empty);
    }

    /// <summary>
    /// The string it receives is the SKU passed back by the purchase callback. It is only logged,
    /// and the player sees the generic localized failure message.
    /// </summary>
    void OnPurchaseFail(string error)
    {
        Debug.LogError ("InApp Failed : "+ error);

        string message = LocaleManager.instance.GetLocaleString ("Text_inAppF");
        string title = LocaleManager.instance.GetLocaleString ("Text_Oops");
        GameController.instance.ShowMessage (message, title, false, string.Empty);
    }
    #endregion
}
