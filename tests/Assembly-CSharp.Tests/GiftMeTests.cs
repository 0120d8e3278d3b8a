/*
 * Tests the Gift Me screen's promo-code redemption from start to finish. GiftMeScene builds, by
 * name, every object the controller looks up, and registers the reward prefabs as resources. It
 * then adds GiftMeController and steps one frame so its start-up runs against those objects.
 * TypeCode submits a code through the typed view, and the other test shows a code to the AR camera
 * object instead. The tests read the message box, the player's balances and the one-by-one item
 * reveal. One test relaunches to show that a used code stays used across a restart with the same
 * save folder.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Redeeming promo codes in the Gift Me scene, typed or scanned.</summary>
    public class GiftMeTests : GameTest
    {
        // The Gift Me scene's objects, the reward prefabs of the codes used here, then the controller.
        private static GiftMeController GiftMeScene()
        {
            // The controller finds these objects by name and path, so each one is created with the
            // exact name and parent chain used here.
            Build.Controller("UIController");
            new GameObject("UIAudio").AddComponent<UIAudio>();
            GameObject camera = new GameObject("ARCamera");
            camera.AddComponent<VuforiaBehaviour>();
            camera.AddComponent<VuforiaScanner>();
            Build.Add<Button>(null, "GiftMeMainUi/TextCodeUi/TextCodeButton");
            Build.Add<Button>(null, "GiftMeMainUi/QRCodeUi/QRCodeButton");
            Build.Add<InputField>(null, "TextCodePromptUi/TextCodePromptInput/TextCodePromptTextField");
            Build.Path(null, "QRCodePromptUi");
            Build.Add<Text>(null, "RedeemItemUi/RedeemItemContent/ItemText");
            // ItemObject goes under RedeemItemContent, which the line above creates, so these two
            // lines must stay in this order.
            Build.Path(GameObject.Find("RedeemItemContent").transform, "ItemObject", typeof(RectTransform));
            Build.Add<CanvasGroup>(null, "TitleBanner");
            Build.Add<Text>(null, "TitleBanner/TitleBannerTxtTitle");
            Build.Path(null, "TitleBanner/TitleBannerTxtBack");
            Build.Add<Button>(null, "TitleBanner/TitleBannerBtnBack");
            // Only the prefabs for the rewards of the codes used below are registered. Each is a
            // bare object with a RectTransform, keyed by its path under Prefabs/.
            foreach (string reward in new[] { "GiftMe/JSGold", "GiftMe/JSCoin", "Equipment/Jersey_201" })
            {
                Engine.SetResource("Prefabs/" + reward, new GameObject(reward, typeof(RectTransform)));
            }
            // The controller is added last, so by its first Step every object above already
            // exists.
            GiftMeController giftMe = new GameObject("GiftMeController").AddComponent<GiftMeController>();
            Engine.Step();
            return giftMe;
        }

        private static void TypeCode(GiftMeController _giftMe, string _code)
        {
            // In these tests, view 1 is the typed-code prompt, and the field must hold the code
            // before SubmitCode reads it.
            _giftMe.ChangeView(1);
            GameObject.Find("TextCodePromptTextField").GetComponent<InputField>().text = _code;
            _giftMe.SubmitCode();
        }

        [Fact]
        public void ATypedCodeCreditsItsRewardsOnceAndIsThenUsed()
        {
            GiftMeController giftMe = GiftMeScene();
            TypeCode(giftMe, "welcome");
            Assert.Equal("Successfully redeem code!", Build.Text("MessageBox/Message"));
            Build.Click("MessageBox/PositiveButton");
            // The code pays 50 JS Gold, 100 JS Coin and jersey 201, so 1050 and 15100 mean a fresh
            // save starts at 1000 gold and 15000 coins.
            Assert.Equal(1050, PlayerDataManager.Instance.JSGold);
            Assert.Equal(15100, PlayerDataManager.Instance.JSCoin);
            Assert.Contains(201, PlayerDataManager.Instance.purchasedItemList);

            foreach (string shown in new[] { "50 JS Gold", "100 JS Coin", "Light Jersey" })
            {
                // Each reward shows 0.6 s after the last step, and NextItem moves on; 0.1 s after
                // the third the redeem panel is gone.
                Engine.Run(0.6f);
                Assert.Equal(shown, Build.Text("ItemText"));
                giftMe.NextItem();
            }
            Engine.Run(0.1f);
            Assert.Null(GameObject.Find("RedeemItemUi"));

            // Relaunch keeps the save folder, so the used-code record is still there, and the
            // upper-case spelling still matches the code used before.
            Relaunch();
            giftMe = GiftMeScene();
            TypeCode(giftMe, "WELCOME");
            Assert.Equal("You have already used the code. You can only use the code once.", Build.Text("MessageBox/Message"));
            Build.Click("MessageBox/PositiveButton");
            // Dismissing the error leaves the prompt open for another try.
            Assert.NotNull(GameObject.Find("TextCodePromptInput"));
            TypeCode(giftMe, "NOSUCHCODE");
            Assert.Equal("Invalid code. Please try again", Build.Text("MessageBox/Message"));
            // Neither the repeated code nor the unknown code changes the balances.
            Assert.Equal(1050, PlayerDataManager.Instance.JSGold);
            Assert.Equal(15100, PlayerDataManager.Instance.JSCoin);
        }

        [Fact]
        public void AScannedCodeReachesTheSameRedemption()
        {
            GiftMeController giftMe = GiftMeScene();
            VuforiaBehaviour camera = GameObject.Find("ARCamera").GetComponent<VuforiaBehaviour>();
            // A code shown while the scanner view is closed does nothing.
            camera.Show("GOLDRUSH");
            Engine.Step();
            Assert.Null(GameObject.Find("MessageBox"));   // the AR camera is off

            // View 2 turns the camera on, and within 0.5 s it reads the code still being shown and
            // redeems it.
            giftMe.ChangeView(2);
            Engine.Run(0.5f);
            Assert.True(camera.enabled);
            Assert.Equal("Successfully redeem code!", Build.Text("MessageBox/Message"));
            Build.Click("MessageBox/PositiveButton");
            Assert.False(camera.enabled);
            // GOLDRUSH adds 500 to the starting 1000 gold.
            Assert.Equal(1500, PlayerDataManager.Instance.JSGold);
            Engine.Run(0.6f);
            Assert.Equal("500 JS Gold", Build.Text("ItemText"));
        }
    }
}
