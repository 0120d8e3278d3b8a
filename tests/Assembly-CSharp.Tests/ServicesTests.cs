/*
 * Checks the game's services against their saved state: text lookup by the selected language, the
 * volume and camera settings, message boxes, spending coins and gold, and energy regained while
 * the game is closed. Relaunch reloads saved data, so each assertion after it shows what was
 * persisted. The energy tests move the saved logout time back, to act as time spent closed, or
 * forward, to an invalid clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    public class ServicesTests : GameTest
    {
        [Fact]
        public void TextComesFromTheLanguageOfTheSettings()
        {
            Assert.Equal("TAP TO START", LanguageManager.Instance.GetText("tap_to_start"));
            Assert.Equal("Medium", LanguageManager.Instance.GetText("Medium"));
            // A key with no text comes back unchanged as the key itself.
            Assert.Equal("no_such_key", LanguageManager.Instance.GetText("no_such_key"));
            Assert.Equal("TAP TO START", XMLLoader.Load("XML/lang", "Language")["tap_to_start"]);

            SettingData language = SettingManager.Instance.GetSettingDataByType(SETTING_TYPE.LANGUAGE);
            // One step on the language setting, saved and relaunched, selects the CN texts of the
            // replacement file, as the "好" result shows.
            language.ChangeValue(true);
            SettingManager.Instance.UpdateSetting(language.GetID());
            Relaunch();
            Engine.SetResource("XML/lang", new TextAsset("<Languages><Language id=\"EN\"><Text name=\"ok\">OK</Text></Language>" +
                "<Language id=\"CN\"><Text name=\"ok\">好</Text></Language></Languages>"));

            Assert.Equal("好", LanguageManager.Instance.GetText("ok"));
            // The replacement file lacks this key, so the key itself is returned.
            Assert.Equal("tap_to_start", LanguageManager.Instance.GetText("tap_to_start"));
        }

        [Fact]
        public void SettingViewButtonsChangeTheVolumesAndTheyStaySaved()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            GameObject view = new GameObject("InGameSetting");
            Build.Add<Text>(view.transform, "SettingTitle/TxtGeneralSetting");
            Text music = null;
            foreach (string setting in new[] { "Setting_Music", "Setting_Effect", "Setting_Audience" })
            {
                Build.Add<Text>(view.transform, setting + "/Title");
                Text value = Build.Add<Text>(view.transform, setting + "/Toggle");
                // music is the first toggle, the one under Setting_Music.
                if (music == null) music = value;
            }
            InGameSettingView settingView = view.AddComponent<InGameSettingView>();
            AudioManager.GetInstance().PlayAudio(ChannelType.BACKGROUND, "StoryBgm");
            Engine.Step();
            Assert.Equal("High", music.text);

            List<SettingData> handed = null;
            SettingManager.Instance.AddSettingUpdateHandler(list => handed = list);
            // The music volume steps from High to Highest (volume 1), then wraps round to Off on
            // the next step.
            settingView.IncreaseChange(0);
            Assert.Equal("Highest", music.text);
            Assert.Equal(1f, AudioManager.GetInstance().GetComponent<AudioSource>().volume);
            settingView.IncreaseChange(0);
            Assert.Equal("Off", music.text);
            settingView.DecreaseChange(1);
            // Update handlers receive the same list instance that GetSettingList returns.
            Assert.Same(SettingManager.Instance.GetSettingList(), handed);

            Relaunch();
            Assert.Equal((int)SETTING_VOLUME.Off, SettingManager.Instance.GetSettingValue(SETTING_TYPE.VOL_BGM));
            Assert.Equal((int)SETTING_VOLUME.Medium, SettingManager.Instance.GetSettingValue(SETTING_TYPE.VOL_SFX));
        }

        [Fact]
        public void CameraSettingCyclesOverTheFourCameraPresets()
        {
            SettingData camera = SettingManager.Instance.GetSettingDataByType(SETTING_TYPE.CAMERA);
            List<string> labels = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                // Each label is the setting's value from 1 to 4 joined with its list text. After
                // four steps the value is back at 1.
                labels.Add(SettingManager.Instance.GetSettingValue(SETTING_TYPE.CAMERA) + camera.GetValueFromList());
                camera.ChangeValue(true);
            }
            Assert.Equal(new List<string> { "1High", "2Low", "3High", "4Low" }, labels);
            Assert.Equal(1, SettingManager.Instance.GetSettingValue(SETTING_TYPE.CAMERA));
        }

        [Fact]
        public void MessageBoxButtonsRunTheirCallbacksAndANewBoxReplacesTheOld()
        {
            List<string> pressed = new List<string>();
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, "Quit Game ?", "Yes", "No",
                () => pressed.Add("yes"), () => pressed.Add("no"), true);
            Assert.Equal("No", GameObject.Find("MessageBox/NegativeButton/Text").GetComponent<Text>().text);
            // Both callbacks run in the order clicked, and the box is still there after the
            // negative button.
            Build.Click("MessageBox/NegativeButton");
            Build.Click("MessageBox/PositiveButton");
            Assert.Equal(new List<string> { "no", "yes" }, pressed);

            GameObject first = GameObject.Find("MessageBox");
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG, "Requesting...", "OK", string.Empty,
                () => AlertMessageController.Instance.DestroyMessageBox(true), null);
            // Opening a second box destroyed the first, so Unity's overloaded == reports it as
            // null.
            Assert.True(first == null);
            Assert.Equal("Requesting...", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            Assert.Null(GameObject.Find("MessageBox/PositiveButton"));
            // After this call the positive button exists, and its callback destroys the box.
            AlertMessageController.Instance.ModifyMessageBox(true, false, false);
            Build.Click("MessageBox/PositiveButton");
            Assert.Null(GameObject.Find("MessageBox"));
        }

        [Fact]
        public void RemovingMoreCoinsThanOwnedTakesNothingAndSaysSo()
        {
            CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
            bool deselected = false;

            // 20000 is more than the 15000 owned. The call returns false, shows the message box
            // and leaves the coins unchanged.
            Assert.False(currency.RemoveJSCoin(20000, "Good Luck!", true, true));
            // Added after the failed call, yet it still runs on the click, because the handler is
            // read when the button is pressed.
            currency.BtnAction += () => deselected = true;
            Assert.Equal("Not enough JS Coin!", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            Assert.Equal(15000, PlayerDataManager.Instance.JSCoin);
            Build.Click("MessageBox/PositiveButton");
            Assert.True(deselected);
            Assert.Null(GameObject.Find("MessageBox"));

            currency.ClearBtnAction();
            // After the actions are cleared, 400 gold is taken and 600 remains. No box is shown.
            Assert.True(currency.RemoveJSGold(400, string.Empty, false, true));
            Assert.Equal(600, PlayerDataManager.Instance.JSGold);
            Assert.Null(GameObject.Find("MessageBox"));
        }

        [Fact]
        public void EnergyComesBackOverTimeOnlyWhileTheClockHolds()
        {
            CurrencySystemManager currency = CurrencySystemController.Instance.CurrencySystemManager();
            // From 100 energy, 30 leaves 70. 80 is then refused and nothing is taken.
            Assert.True(currency.MinusEnergy(30));
            Assert.False(currency.MinusEnergy(80));
            Application.Quit();
            PlayerDataManager.Instance.accountData.lastLogoutTime = DateTime.Now.AddMinutes(-12);
            PlayerDataManager.Instance.SaveAccountData();
            Relaunch();

            // Worked example: at 5 minutes per point, 12 minutes closed add 2 points (70 to 72),
            // with 2 minutes already counted toward the next one, so about 3 minutes remain.
            Assert.Equal(72, CurrencySystemController.Instance.CurrencySystemManager().GetCurrentEnergy());
            TimeSpan left = PlayerDataManager.Instance.RemainingEnergyTime;
            Assert.InRange(left.TotalMinutes, 2.9, 3.1);

            Application.Quit();
            PlayerDataManager.Instance.accountData.lastLogoutTime = DateTime.Now.AddHours(1);
            PlayerDataManager.Instance.SaveAccountData();
            Relaunch();
            // A logout time in the future marks the clock invalid and adds no energy.
            Assert.False(PlayerDataManager.Instance.IsValidDateTime);
            Assert.Equal(72, CurrencySystemController.Instance.CurrencySystemManager().GetCurrentEnergy());
        }

        [Fact]
        public void TheTimeCountedTowardTheNextEnergyPointIsKeptAcrossACloseAndAnOpen()
        {
            Assert.True(CurrencySystemController.Instance.CurrencySystemManager().MinusEnergy(40));   // 60, the next point in 5 minutes
            for (int open = 0; open < 2; open++)   // closed 3 minutes, opened without a point, closed 3 more
            {
                Application.Quit();
                PlayerDataManager.Instance.accountData.lastLogoutTime -= TimeSpan.FromMinutes(3);
                PlayerDataManager.Instance.SaveAccountData();
                Relaunch();
                // The first 3 minutes add nothing (60). After 3 more, 6 minutes in all, one point
                // is added (61), and 1 minute counts toward the next.
                Assert.Equal(60 + open, CurrencySystemController.Instance.CurrencySystemManager().GetCurrentEnergy());
            }
            // 5 − 1 leaves about 4 minutes to the next point, so the counted time survived the
            // close and reopen.
            Assert.InRange(PlayerDataManager.Instance.RemainingEnergyTime.TotalMinutes, 3.9, 4.1);
        }
    }
}
