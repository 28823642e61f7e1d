// The scenes ShopScene, AchievementsScene, LeaderboardsScene, NewContentAvailableScene, and the billing plug-in's product settings.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using static Host.SceneKit;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// Before registering the page scenes, resets the billing plug-in's product list.
        /// </summary>
        static void PagesScenes()
        {
            // The plug-in's settings asset: the store products the app sells, with the prices the store gives.
            NPSettings.Billing.Products.Clear();
            // The list was cleared just above, so after each call it holds exactly these three
            // products in this order. Price is the number and LocalizedPrice the shown text, both
            // in EUR.
            NPSettings.Billing.Products.Add(new BillingProduct { Name = "Pro version, no ads", ProductIdentifier = "com.asterings.noads", Price = 2.99f, LocalizedPrice = "€2.99", CurrencyCode = "EUR" });
            NPSettings.Billing.Products.Add(new BillingProduct { Name = "Bag of gems", ProductIdentifier = "com.asterings.gems500", Price = 0.99f, LocalizedPrice = "€0.99", CurrencyCode = "EUR" });
            NPSettings.Billing.Products.Add(new BillingProduct { Name = "Chest of gems", ProductIdentifier = "com.asterings.gems2000", Price = 3.99f, LocalizedPrice = "€3.99", CurrencyCode = "EUR" });

            // Registers the four page scenes by name.
            Scene("ShopScene", ShopScene);
            Scene("AchievementsScene", AchievementsScene);
            Scene("LeaderboardsScene", LeaderboardsScene);
            Scene("NewContentAvailableScene", NewContentAvailableScene);
        }

        // Shop: the product rows and the restore row are copies of their prefabs in the list container.
        static void ShopScene()
        {
            GameObject canvas = Obj("ShopCanvas", typeof(Canvas));
            // The title is a localized label with key menuShop, built by Label in the main scenes'
            // code.
            Label(canvas, "ShopTitle", "menuShop");
            var shop = Comp<ShopPageController>("ShopPageController", canvas);
            Set(shop, "ProductListContainer", Child(canvas, "ProductListContainer"));
            // The product list is read from the files matching ShopItemScriptableObject_*.json,
            // loaded as ShopItemScriptableObject assets.
            Set(shop, "Product_SO_List", Assets<ShopItemScriptableObject>("ShopItemScriptableObject_*.json"));
            // The default and highlight row prefabs are built the same way by ProductItem and
            // differ only in their name.
            Set(shop, "ProductItemPrefab_default", ProductItem("ProductItemPrefab_default"));
            Set(shop, "ProductItemPrefab_highlight", ProductItem("ProductItemPrefab_highlight"));

            GameObject restore = Prefab("RestorePurchaseButtonPrefab", typeof(RestorePurchasesPrefabManager));
            var restoreRow = restore.GetComponent<RestorePurchasesPrefabManager>();
            Button restoreButton = Comp<Button>("Restore_BTN", restore);
            // The restore button calls the Restore_BTN of its own prefab's manager. Its label is a
            // child of the button.
            restoreButton.onClick.AddListener(restoreRow.Restore_BTN);
            Set(restoreRow, "ButtonLabel", Comp<TextMeshProUGUI>("ButtonLabel", restoreButton.gameObject));
            Set(shop, "RestorePurchaseButtonPrefab", restore);

            Btn(canvas, "BackButton", shop.BackButton_BTN, "<");
        }

        /// <summary>
        /// Makes a row prefab whose buy button calls the row's own BuyProduct_BTN. The buy label, a
        /// child of the button, is stored on the row.
        /// </summary>
        static GameObject ProductItem(string name)
        {
            GameObject item = Prefab(name, typeof(ShopItemPrefabManager));
            var row = item.GetComponent<ShopItemPrefabManager>();
            Button buy = Comp<Button>("BuyProduct_BTN", item);
            buy.onClick.AddListener(row.BuyProduct_BTN);
            Set(row, "ItemBuyButtonLabel_TMP", Comp<TextMeshProUGUI>("ItemBuyButtonLabel_TMP", buy.gameObject));
            return item;
        }

        // Achievements: gained and shown-if-locked ones as copies of the item prefab, then the closing panel; the count on top.
        static void AchievementsScene()
        {
            GameObject canvas = Obj("AchievementsCanvas", typeof(Canvas));
            var page = Comp<AchievementsPageController>("AchievementsPageController", canvas);
            // The scroll view's content is the ScrollContainer child, which the page receives as
            // ScrollContainer.
            GameObject scroll = Obj("AchievementsScrollView", canvas, null, typeof(ScrollRect));
            GameObject container = Child(scroll, "ScrollContainer");
            scroll.GetComponent<ScrollRect>().content = (RectTransform)container.transform;
            Set(page, "ScrollContainer", container);
            // The unlocked count is a Text on the canvas, outside the scroll view.
            Set(page, "TotalAchivementsUnlockedText", Comp<Text>("TotalAchivementsUnlockedText", canvas));
            Set(page, "AchScrollItemPrefab", Prefab("AchScrollItemPrefab", typeof(AchievementItemPrefabManager)));

            GameObject closing = Prefab("AchScrollItemClosingPanelPrefab", typeof(AchievementsEndPanelManager));
            // The Continue button inside the closing panel calls the closing panel's own
            // Continue_BTN.
            Comp<Button>("Continue_BTN", closing).onClick.AddListener(closing.GetComponent<AchievementsEndPanelManager>().Continue_BTN);
            Set(page, "AchScrollItemClosingPanelPrefab", closing);

            // This button calls the page's OpenGameServiceAchievements_BTN; the back button shows
            // "<".
            Btn(canvas, "OpenGameServiceAchievements_BTN", page.OpenGameServiceAchievements_BTN);
            Btn(canvas, "BackButton", page.BackButton_BTN, "<");
        }

        // Leaderboards: the page's controller and its title; the scores are in the game-services UI.
        static void LeaderboardsScene()
        {
            GameObject canvas = Obj("LeaderboardsCanvas", typeof(Canvas));
            Label(canvas, "LeaderboardsTitle", "menuLeaderboard");
            // Only the title and the controller are built; this scene has no buttons of its own.
            Comp<LeaderboardsPageController>("LeaderboardsPageController", canvas);
        }

        // New contents: one notice at a time in the item panel, with the buttons the notice's kind turns on.
        static void NewContentAvailableScene()
        {
            // The camera is tagged MainCamera, next to a texture manager at the scene root.
            Obj("Main Camera", null, "MainCamera", typeof(Camera));
            Comp<SingleObjectToTextureManager>("ObjectToTexture");
            GameObject canvas = Obj("NewContentCanvas", typeof(Canvas));
            var c = Comp<NewContentAvailableSceneController>("NewContentAvailableSceneController", canvas);
            // The collecting effect controller sits on the canvas, outside the item panel.
            Set(c, "mCollectingEffectController", Comp<CollectingEffectController>("CollectingEffect", canvas));
            GameObject panel = Child(canvas, "ItemPanel");
            Set(c, "ItemPanel_GO", panel);
            // Each of these five Text objects shares its name with the controller field it fills.
            foreach (string text in new[] { "TitleText", "DescriptionText", "ReasonText", "PrizeValueText", "ItemStringID_Text" })
                Set(c, text, Comp<Text>(text, panel));
            Set(c, "TMP_PlayerRankNumber", Comp<TextMeshProUGUI>("TMP_PlayerRankNumber", panel));
            // Two RawImage children of the panel, RenderedTextureObject and StandardTextureObject,
            // are stored as GameObjects.
            Set(c, "RenderedTextureObject", Child(panel, "RenderedTextureObject", typeof(RawImage)));
            Set(c, "StandardTextureObject", Child(panel, "StandardTextureObject", typeof(RawImage)));
            GameObject score = Child(panel, "ScoreTextContainer");
            Set(c, "ScoreTextContainer", score);
            // The score value Text is a child of ScoreTextContainer, so it goes wherever the
            // container goes.
            Set(c, "ScoreValueText", Comp<Text>("ScoreValueText", score));

            // Each of the three buttons is stored along with the empty Text child Btn made for it.
            // For the default collect button, that Text goes into ButtonText.
            Button collect = Btn(panel, "DefaultCollectButton", c.Collect_BTN);
            Set(c, "DefaultCollectButton", collect);
            Set(c, "ButtonText", collect.GetComponentInChildren<Text>());
            Button useNow = Btn(panel, "UseNowButton", c.UseNowButton_BTN);
            Set(c, "UseNowButton", useNow);
            Set(c, "UseNowButtonText", useNow.GetComponentInChildren<Text>());
            Button prize = Btn(panel, "CollectPrizeButton", c.CollectWithPrize_BTN);
            Set(c, "CollectPrizeButton", prize);
            Set(c, "CollectPrizeButtonText", prize.GetComponentInChildren<Text>());
            // Share sits on the canvas rather than in ItemPanel and is not stored on the
            // controller.
            Btn(canvas, "Share_BTN", c.Share_BTN);
        }
    }
}
