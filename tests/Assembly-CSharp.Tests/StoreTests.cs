/*
 * Tests the in-app store: gold packs and the full-game unlock bought through a Google billing
 * service, restoring purchases, energy bought with gold, the JS Plus shop selling drinks and
 * super-shot packs for coins, and the equipment shop. StoreScene builds an inactive store canvas
 * and registers it as the prefab the purchase manager opens. Results are read from the MessageBox
 * text and from PlayerDataManager balances. One test swaps in PayingBillingService through the
 * static GoogleIAB.billingService, and Dispose puts a fresh default service back for the next
 * test. Relaunch checks what is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    public class StoreTests : GameTest
    {
        /// <summary>A store account that pays every purchase and owns it until it is consumed.</summary>
        private class PayingBillingService : GoogleBillingService
        {
            /// <summary>
            /// Ids are kept in purchase order, and duplicates are allowed.
            /// </summary>
            private readonly List<string> owned = new List<string>();

            public override GooglePurchase Pay(string productId)
            {
                owned.Add(productId);
                return new GooglePurchase { productId = productId };
            }

            public override List<GooglePurchase> OwnedPurchases()
            {
                // Each call builds fresh purchase objects from the owned ids.
                return owned.ConvertAll(id => new GooglePurchase { productId = id });
            }

            public override bool Consume(string productId)
            {
                // Only the first matching id is removed; false means the product was not owned.
                return owned.Remove(productId);
            }
        }

        public override void Dispose()
        {
            // The billing service is static, so a paying one would carry into later tests without
            // this reset.
            GoogleIAB.billingService = new GoogleBillingService();
            base.Dispose();
        }

        // The scene's UIAudio and UI camera (with the saving sign it brings) and the store canvas of the box.
        private static void StoreScene(string _box)
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            GameObject camera = new GameObject("UICamera");
            camera.tag = "UICamera";
            camera.AddComponent<Camera>();
            // The loading indicator resource is what the UI camera brings up as its saving sign.
            Engine.SetResource("Prefabs/Ui/Share/LoadingIndicator", new GameObject("LoadingIndicator", typeof(Canvas)));

            GameObject canvas = new GameObject("IAPCanvas_" + _box, typeof(Canvas));
            canvas.SetActive(false);
            Build.Path(canvas.transform, "IAPBox_" + _box, typeof(CanvasGroup), typeof(UISystem));
            string background = "IAPBox_" + _box + "/IAPBackground/";
            Build.Add<Text>(canvas.transform, background + "Title_Txt");
            Build.Add<Text>(canvas.transform, background + "SubText_Txt");
            for (int i = 1; i <= 3; i++)
            {
                Build.Add<Button>(canvas.transform, background + "Item_Btn_" + i);
                Build.Add<Text>(canvas.transform, background + "Item_Btn_" + i + "/Amount_Txt");
                Build.Add<Text>(canvas.transform, background + "Item_Btn_" + i + "/Cost_Txt");
            }
            Build.Add<Button>(canvas.transform, background + "Done_Button");
            Build.Add<UIController>(canvas.transform, "IAP_UIController");
            Build.Prefab("Prefabs/InAppPurchase/IAPCanvas_" + _box, canvas);
        }

        private static string Message()
        {
            return Build.Text("MessageBox/Message");
        }

        [Fact]
        public void GoldPacksShowTheStoreProductsAndAnUnpaidPurchaseFailsKeepingTheGold()
        {
            StoreScene("Gold");
            Engine.InternetReachability = NetworkReachability.NotReachable;
            InAppPurchaseManager.Instance.InitIAPCanvas_Gold();
            // Without internet, the store shows the localized no-internet message instead of the
            // products.
            Assert.Equal(LanguageManager.Instance.GetText("no_internet_description"), Message());
            Build.Click("MessageBox/PositiveButton");

            Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            InAppPurchaseManager.Instance.InitIAPCanvas_Gold();
            Assert.Equal("Requesting...", Message());
            // One engine step lets the store answer and dismiss the Requesting message box.
            Engine.Step();   // the store answers
            Assert.Null(GameObject.Find("MessageBox"));
            // The amount texts show the store's product ids.
            Assert.Equal("badminton.gold.small", Build.Text("IAPBox_Gold/IAPBackground/Item_Btn_1/Amount_Txt"));
            Assert.Equal("badminton.gold.large", Build.Text("IAPBox_Gold/IAPBackground/Item_Btn_3/Amount_Txt"));

            Build.Click("IAPBox_Gold/IAPBackground/Item_Btn_1");
            Assert.Equal("Processing your purchase...", Message());
            // The default billing service fails the purchase, and the 1000 gold stays.
            Engine.Run(0.5f);
            Assert.Equal("The purchase failed.", Message());
            Assert.Equal(1000, PlayerDataManager.Instance.JSGold);
            Build.Click("MessageBox/PositiveButton");

            Build.Click("IAPBox_Gold/IAPBackground/Done_Button");
            Engine.Run(1f);
            Assert.Null(GameObject.Find("IAPBox_Gold"));
        }

        [Fact]
        public void UnpaidFullGameFailsAndStaysLocked()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            bool failed = false;
            InAppPurchaseManager.Instance.OnPurchaseFullGameFailure += () => failed = true;

            // With the default billing service, the full-game purchase fails and raises the
            // failure event.
            InAppPurchaseManager.Instance.OnUnlockFullGame();
            Engine.Run(1f);

            Assert.True(failed);
            Assert.Equal("The purchase failed.", Message());
            Assert.False(PlayerDataManager.Instance.FullGameUnlock);
        }

        [Fact]
        public void PaidPurchasesCreditTheGoldOnceUnlockTheFullGameAndRestoreIt()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            GoogleIAB.billingService = new PayingBillingService();
            // Console output is captured to check the analytics line, and the finally block
            // restores it even when an assertion fails.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                InAppPurchaseManager.Instance.OnPurchaseGoldButtonClick(1);
                Engine.Run(1f);
                Assert.Equal("Purchase successful. Thank you!", Message());
                Build.Click("MessageBox/PositiveButton");
            }
            finally
            {
                Console.SetOut(console);
            }
            // The 1500-gold pack is credited once: 1000 + 1500 = 2500.
            Assert.Equal(2500, PlayerDataManager.Instance.JSGold);
            Assert.Contains("Flurry: event InAppPurchase {JS Gold=1500}", log.ToString());

            bool unlocked = false;
            InAppPurchaseManager.Instance.OnPurchaseFullGameCompleted += () => unlocked = true;
            InAppPurchaseManager.Instance.OnUnlockFullGame();
            Engine.Run(1f);
            Build.Click("MessageBox/PositiveButton");
            Assert.True(unlocked);

            List<string> restored = new List<string>();
            bool finished = false;
            // The gold pack was consumed when credited, so only the full game is still owned and
            // restored.
            IAPManager.Instance.RestoreProduct(p => restored.Add(p.productID), () => finished = true, e => { },
                new[] { "badminton.fullgame", "badminton.gold.small" });
            Engine.Step();
            Assert.True(finished);
            Assert.Equal(new List<string> { "badminton.fullgame" }, restored);

            // Both the unlock and the gold balance survive a restart.
            Relaunch();
            Assert.True(PlayerDataManager.Instance.FullGameUnlock);
            Assert.Equal(2500, PlayerDataManager.Instance.JSGold);
        }

        [Fact]
        public void EnergyForGoldAsksFirstAndSaysWhenFullOrShortOfGold()
        {
            StoreScene("Energy");
            InAppPurchaseManager.Instance.InitIAPCanvas_Energy();
            Build.Click("IAPBox_Energy/IAPBackground/Item_Btn_3");
            Assert.Equal("Your energy is full.", Message());   // a new player's 100 is over the free 60
            Build.Click("MessageBox/PositiveButton");

            CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
            // Energy drops from 100 to 40, below the free 60.
            currency.MinusEnergy(60);
            PlayerDataManager.Instance.JSGold = 10;
            // The second pack asks first; confirming it with 10 gold is refused, and energy and
            // gold stay unchanged.
            Build.Click("IAPBox_Energy/IAPBackground/Item_Btn_2");
            Build.Click("MessageBox/PositiveButton");
            Assert.Equal("Not enough JS Gold!", Message());
            Assert.Equal(40, currency.GetCurrentEnergy());
            Assert.Equal(10, PlayerDataManager.Instance.JSGold);

            PlayerDataManager.Instance.JSGold = 1000;
            Build.Click("IAPBox_Energy/IAPBackground/Item_Btn_3");
            // Confirming adds 25 to 40 for 65 and takes 30 from 1000 for 970.
            Assert.Equal("Buy 25 energy for 30 JS Gold?", Message());
            Build.Click("MessageBox/PositiveButton");
            Assert.Equal(65, currency.GetCurrentEnergy());
            Assert.Equal(970, PlayerDataManager.Instance.JSGold);
        }

        [Fact]
        public void JSPlusPanelRunsTheScreensCallbackAndSellsDrinksAndPacksForCoins()
        {
            GameObject panel = new GameObject("JSPlus", typeof(CanvasGroup));
            UIController controller = Build.Controller("UIController",
                new TempUISystem("JS Plus", panel.AddComponent<UISystem>(), TransitionType.FADE, LeanTweenType.notUsed));
            Build.TipBoxPrefab();
            GameObject shop = new GameObject("JSShopManager");
            foreach (string item in new[] { "EnergyDrink_Btn", "Supershot_Btn" })
            {
                Build.Add<Button>(shop.transform, item);
                Build.Add<Text>(shop.transform, item + "/Count_Txt");
            }
            JSShopManager jsShop = shop.AddComponent<JSShopManager>();

            List<string> done = new List<string>();
            jsShop.ActivateJSPlusPanel();
            // A callback added after activation still runs once the fade transition completes.
            controller.AddOnCompleteTransition(() => done.Add("shop"));   // as the tournament screen does
            Engine.Run(1f);
            Assert.Equal(new List<string> { "shop" }, done);
            Assert.Equal("ENERGY SHOP", Build.Text("TipHeaderText"));

            Build.Click("JSShopManager/EnergyDrink_Btn");
            Assert.Equal(1, PlayerDataManager.Instance.Stamina);
            Assert.Equal(14950, PlayerDataManager.Instance.JSCoin);
            Assert.Equal("1", Build.Text("EnergyDrink_Btn/Count_Txt"));
            // 60 coins are not enough for a super-shot pack, so the pack count stays 0.
            PlayerDataManager.Instance.JSCoin = 60;
            Build.Click("JSShopManager/Supershot_Btn");
            Assert.Equal("Not enough JS Coin!", Message());
            Assert.Equal(0, PlayerDataManager.Instance.Supershot);
            Build.Click("MessageBox/PositiveButton");

            jsShop.DeactivateJSPlusPanel();
            Engine.Run(1f);
            Assert.False(controller.CheckIsActive("JS Plus"));
            // The tip box is shown only once, so reopening the panel after destroying it brings no
            // new tip.
            UnityEngine.Object.Destroy(GameObject.Find("TipBox"));
            Engine.Step();
            jsShop.ActivateJSPlusPanel();
            Assert.Null(GameObject.Find("TipBox"));   // the tip shows once
        }

        [Fact]
        public void EquipmentShopBuysWithTheItemsCurrencyAndEquippingMovesTheStats()
        {
            Build.Controller("UIController");
            GameObject panel = new GameObject("GameShop_Panel");
            for (int i = 1; i <= 4; i++) Build.Add<Button>(panel.transform, "Tab_" + i);
            Build.Add<Text>(panel.transform, "ItemList/Item/Name_Txt");
            Build.Add<Text>(panel.transform, "ItemList/Item/Price_Txt");
            Build.Path(panel.transform, "ItemList/Item/Owned");
            Build.Path(panel.transform, "ItemList/Item/Equipped");
            Build.Add<Button>(panel.transform, "ItemList/Item/Buy_Btn");
            Build.Add<Button>(panel.transform, "ItemList/Item/Equip_Btn");
            panel.AddComponent<GameShopManager>().EnterGameShop();
            PlayerDataManager player = PlayerDataManager.Instance;

            // Item 100 starts equipped, and item 101 is not owned.
            Assert.NotNull(GameObject.Find("ItemList/Item_100/Equipped"));
            Assert.Null(GameObject.Find("ItemList/Item_101/Owned"));
            Assert.Equal("3000 JS Coin", Build.Text("Item_101/Price_Txt"));
            // One coin short of the 3000 price.
            player.JSCoin = 2999;
            Build.Click("Item_101/Buy_Btn");
            Assert.Equal("Not enough JS Coin!", Message());
            Build.Click("MessageBox/PositiveButton");
            Assert.DoesNotContain(101, player.purchasedItemList);

            player.JSCoin = 5000;
            Build.Click("Item_101/Buy_Btn");
            // 5000 - 3000 leaves 2000 coins.
            Assert.Equal(2000, player.JSCoin);
            Assert.NotNull(GameObject.Find("Item_101/Owned"));
            Build.Click("Item_101/Equip_Btn");
            Assert.Equal(101, player.characterData.Racquet);
            // Equipping racquet 101 sets the affected offense, defense and accuracy to 5, 0 and 2.
            Assert.Equal(new[] { 5, 0, 2 }, new[] { player.characterData.AffectedOffense, player.characterData.AffectedDefense, player.characterData.AffectedAccuracy });
            Build.Click("Item_102/Buy_Btn");   // priced in gold
            // Item 102 costs gold, taking the balance from 1000 to 700.
            Assert.Equal(700, player.JSGold);
            Build.Click("Item_102/Equip_Btn");
            Assert.Equal(new[] { 8, 2, 4 }, new[] { player.characterData.AffectedOffense, player.characterData.AffectedDefense, player.characterData.AffectedAccuracy });

            // The fourth tab rebuilds the list with another category's items.
            Build.Click("GameShop_Panel/Tab_4");
            Assert.Null(GameObject.Find("Item_101"));
            Assert.NotNull(GameObject.Find("Item_401/Buy_Btn"));

            Relaunch();
            // The purchase, the equipped racquet and its stats survive a restart.
            Assert.Contains(102, PlayerDataManager.Instance.purchasedItemList);
            Assert.Equal(102, PlayerDataManager.Instance.characterData.Racquet);
            Assert.Equal(8, PlayerDataManager.Instance.characterData.AffectedOffense);
        }
    }
}
