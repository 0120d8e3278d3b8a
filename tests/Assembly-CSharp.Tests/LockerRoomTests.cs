/*
 * Tests the locker room scene over its visits. Build recreates the UI panels, camera points,
 * walk-in path, props, cameras, station panels and player model, under the names and fields the
 * scene code looks up. Enter registers Build as the scene-loaded hook and loads LockerRoom
 * directly. The visit count raised through SetSceneCount picks the opening: customisation on the
 * first visit, a cinematic that waits for a tap on the second, and the walk-in from the third on,
 * which WalkIn drives. Station switches stations by index and waits three seconds. The tests then
 * check panels, camera, saved character data, training and stats, and relaunch to show what was
 * persisted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>The locker room: entering, customising, the shop, training and the overall stats.</summary>
    public class LockerRoomTests : GameTest
    {
        /// <summary>
        /// Holds the parts of one built scene that the tests read or drive.
        /// </summary>
        class Room
        {
            public LockerRoomManager manager;
            public LockerRoomView view;
            public CustomizationCharacter custom;
            public TrainingManager training;
            public UIController ui;
            public PropsManager props;
            public GameObject cam, cinematic, model;
        }

        /// <summary>
        /// The walk-in path's nodes. WalkIn checks that the camera ends on the last one.
        /// </summary>
        static readonly Vector3[] walkIn = { new Vector3(0, 2, 6), new Vector3(1, 2, 3), new Vector3(-1, 2, 1) };

        /// <summary>
        /// Creates a named object, optionally under a parent (keeping local position), with each
        /// given component type added.
        /// </summary>
        static GameObject Add(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // Gives every empty UI field of a component an object of its own.
        static void Fill(Component c)
        {
            // Only public instance fields that are still null are filled, so fields set before
            // Fill, such as the Text arrays, are kept. A Component field gets a child named after
            // the field carrying that type, a GameObject field gets a bare child, and other types,
            // arrays included, are left alone.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, Add(f.Name, c.transform, f.FieldType).GetComponent(f.FieldType));
                else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Add(f.Name, c.transform));
            }
        }

        static Text[] Texts(int count)
        {
            Text[] texts = new Text[count];
            // The texts are unparented, and each call reuses the names Txt0, Txt1 and so on.
            for (int i = 0; i < count; i++) texts[i] = Add("Txt" + i, null, typeof(Text)).GetComponent<Text>();
            return texts;
        }

        static TempUISystem Panel(string name)
        {
            // A fading UISystem on an object named with _UI, registered under the plain name that
            // CheckIsActive uses.
            UISystem panel = Add(name + "_UI", null, typeof(CanvasGroup), typeof(UISystem)).GetComponent<UISystem>();
            return new TempUISystem(name, panel, TransitionType.FADE, LeanTweenType.notUsed);
        }

        // The objects of the locker room scene, as the code finds them.
        static Room Build()
        {
            Room r = new Room();
            Add("UIAudio", null, typeof(UIAudio));
            GameObject ui = Add("UIController", null);
            // The UIController stays inactive while allUI is set, so its Awake, run on
            // SetActive(true), sees all six panels.
            ui.SetActive(false);
            r.ui = ui.AddComponent<UIController>();
            r.ui.allUI = new List<TempUISystem> { Panel("Header"), Panel("MainPanel"), Panel("Customization"), Panel("OverallStat"), Panel("Training"), Panel("GameShop") };
            ui.SetActive(true);

            // Empty marker objects named as the camera points.
            foreach (string point in new[] { "EnterLook_Point", "Customization_Point", "TV_Point", "Shop_Point", "Achievement_Point", "Training_Point", "ExitLook_Point" })
                Add(point, null);
            // The walk-in path, named Entering_Room_New and holding the walkIn nodes.
            iTweenPath path = Add("Path", null, typeof(iTweenPath)).GetComponent<iTweenPath>();
            path.pathName = "Entering_Room_New";
            path.nodes = new List<Vector3>(walkIn);
            Add("PathManager", null, typeof(PathManager));
            r.props = Add("Props", null, typeof(PropsManager)).GetComponent<PropsManager>();
            r.props.lockerDoor = Add("Door", null, typeof(Animator)).GetComponent<Animator>();
            r.props.roomCurtain = Add("Curtain", null, typeof(Animator)).GetComponent<Animator>();

            GameObject fadeCam = Add("FadeCam", null);
            Fading fading = fadeCam.AddComponent<Fading>();
            fading.fadePane = Add("FadePane", null, typeof(MeshRenderer));
            r.cam = Add("LockerCam", null, typeof(Camera));
            r.cinematic = Add("Cinematic", null, typeof(Animator), typeof(LockerRoomCinematicManager));
            r.cinematic.GetComponent<LockerRoomCinematicManager>().fadingScript = fading;

            GameObject controller = Add("LockerRoomController", null, typeof(LockerRoomView), typeof(LockerRoomManager));
            r.view = controller.GetComponent<LockerRoomView>();
            // The arrays are set before Fill, because Fill skips fields that are not null and does
            // not build arrays.
            r.view.a_playerStat_txt = Texts(5);
            r.view.a_tournament_txt = Texts(10);
            r.view.a_multiplayer_txt = Texts(5);
            Fill(r.view);
            r.manager = controller.GetComponent<LockerRoomManager>();
            r.manager.lockerCam = r.cam;
            r.manager.fadeCam = fadeCam;
            r.manager.uiCam = Add("UICam", null);
            r.manager.cinematic = r.cinematic;
            r.manager.lockerRoomCinematicManager = r.cinematic.GetComponent<LockerRoomCinematicManager>();

            // Four trophy objects; the stats test checks which of them are still there.
            for (int i = 1; i <= 4; i++) Add("JS15_trophy_" + i, null);
            Fill(r.custom = Add("Customization_Panel", null, typeof(CustomizationCharacter)).GetComponent<CustomizationCharacter>());
            Fill(r.training = Add("Training_Panel", null, typeof(TrainingManager)).GetComponent<TrainingManager>());
            GameObject shop = Add("GameShop_Panel", null);
            // ItemList with one Item, and four tab buttons, go under the shop panel before
            // GameShopManager is added.
            Add("Item", Add("ItemList", shop.transform).transform);
            for (int i = 1; i <= 4; i++) Add("Tab_" + i, shop.transform, typeof(Button));
            shop.AddComponent<GameShopManager>();
            Add("OverallStat_Panel", null, typeof(OverallStatManager));

            r.model = Add("Character_Player", null);
            Add("Racquet_Player", r.model.transform, typeof(MeshRenderer));
            // The model holds a racquet and all three bodies; customisation shows one body at a
            // time.
            foreach (string body in new[] { "Player_Slim", "Player_Medium", "Player_Large" }) Body(body, r.model.transform);
            return r;
        }

        // A body with three hairs and two heads.
        static GameObject Body(string name, Transform parent, params Type[] components)
        {
            // Each body gets hair_G with Hair0 to Hair2 and head_G with Head0 and Head1, each with
            // a MeshRenderer whose material colour the tests read.
            GameObject b = Add(name, parent, components);
            Transform hair = Add("hair_G", b.transform).transform, head = Add("head_G", b.transform).transform;
            for (int i = 0; i < 3; i++) Add("Hair" + i, hair, typeof(MeshRenderer));
            for (int i = 0; i < 2; i++) Add("Head" + i, head, typeof(MeshRenderer));
            return b;
        }

        static Room Enter()
        {
            Room room = null;
            // The hook builds the scene only for LockerRoom, and room is filled when it runs
            // during the load.
            Engine.SceneLoaded = name => { if (name == "LockerRoom") room = Build(); };
            LoadScene("LockerRoom");
            return room;
        }

        // A third or later visit: the walk-in, then the stations.
        static Room WalkIn()
        {
            // Two counted visits before entering make this the third.
            SceneManager.GetInstance().SetSceneCount("LockerRoom");
            SceneManager.GetInstance().SetSceneCount("LockerRoom");
            Room room = Enter();
            // After 2.8 s the door is open and the camera sits on the last path node; two seconds
            // later the main panel is up.
            Engine.Run(2.8f);
            Assert.True(room.props.lockerDoor.GetBool("isOpen"));
            Assert.Equal(walkIn[2], room.cam.transform.position);
            Engine.Run(2f);
            Assert.True(room.ui.CheckIsActive("MainPanel"));
            return room;
        }

        static void Station(Room room, int station)
        {
            // As the tests use it: 1 is customisation, 2 overall stats, 3 training, 4 the shop,
            // and 5 goes back to the main panel.
            room.manager.OnBackButtonClick(station);
            Engine.Run(3f);
        }

        static void Click(CustomizationCharacter custom, params CustomizationButton[] buttons)
        {
            // Each button is sent as its int value, in order, so a sequence picks a category and
            // then steps through it.
            foreach (CustomizationButton b in buttons) custom.OnButtonClick((int)b);
        }

        [Fact]
        public void FirstVisitCustomisesAndOkSavesTheCharacterAndGoesToTheTournament()
        {
            Room room = Enter();
            Engine.Run(2f);
            Assert.True(room.ui.CheckIsActive("Customization"));
            Assert.True(room.props.roomCurtain.GetBool("isOpen"));
            Assert.False(room.view.title_back_btn.gameObject.activeSelf);
            // The customisation camera uses a field of view of 40; the main panel uses 60.
            Assert.Equal(40f, room.cam.camera.fieldOfView);

            // This sequence ends in the values saved below: body size 3, hair 2, hair colour 1,
            // body colour 2 and country USA. COLOR3 stores 2 and COLOR2 stores 1.
            Click(room.custom, CustomizationButton.BODY, CustomizationButton.RIGHT, CustomizationButton.COLOR3,
                CustomizationButton.HAIR, CustomizationButton.LEFT, CustomizationButton.COLOR2,
                CustomizationButton.NATIONALITY, CustomizationButton.LEFT, CustomizationButton.LEFT);
            Assert.Equal("USA", room.custom.optionTxt.text);
            Transform large = room.model.transform.Find("Player_Large");
            Assert.True(large.gameObject.activeSelf);
            Assert.False(room.model.transform.Find("Player_Medium").gameObject.activeSelf);
            Assert.True(large.Find("hair_G/Hair2").gameObject.activeSelf);
            Assert.False(large.Find("hair_G/Hair0").gameObject.activeSelf);
            Assert.Equal((Color)new Color32(255, 0, 0, 255), large.Find("hair_G/Hair2").renderer.material.color);
            Assert.Equal((Color)new Color32(200, 149, 115, 255), large.Find("head_G/Head0").renderer.material.color);

            // A name of only spaces is refused without opening the message box.
            room.custom.nameInput.text = "  ";
            room.manager.OnOKButtonClick();
            Assert.Null(GameObject.Find("MessageBox"));
            room.custom.nameInput.text = "Ace";
            room.manager.OnOKButtonClick();
            Assert.Equal("Save changes and proceed to Tournament?", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            GameObject.Find("MessageBox/PositiveButton").GetComponent<Button>().onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal("TournamentScene", SceneManager.GetInstance().GetNextLevel());

            // After a relaunch, the saved character reads back with every choice and the name.
            Relaunch();
            CharacterData saved = PlayerDataManager.Instance.characterData;
            Assert.Equal(new[] { 3, 2, 1, 0, 2 }, new[] { saved.BodySize, saved.Hair, saved.HairColor, saved.Head, saved.BodyColor });
            Assert.Equal(Country.USA, saved.Country);
            Assert.Equal("Ace", saved.FullName);
        }

        [Fact]
        public void SecondVisitPlaysTheCinematicUntilATap()
        {
            // One counted visit before entering makes this the second.
            SceneManager.GetInstance().SetSceneCount("LockerRoom");
            Room room = Enter();
            Engine.Run(0.5f);
            Assert.True(room.cinematic.activeSelf);
            Assert.False(room.cam.activeSelf);

            // A press ends the cinematic and hands over to the locker camera and the UI.
            Engine.MouseDown(0, Vector3.zero);
            Engine.Run(1.5f);
            Assert.False(room.cinematic.activeSelf);
            Assert.True(room.cam.activeSelf);
            Assert.True(room.ui.CheckIsActive("Header"));
            Assert.True(room.ui.CheckIsActive("MainPanel"));
        }

        [Fact]
        public void LeavingCustomisationNeedsANameSavesAndDoesNotReopenIt()
        {
            Room room = WalkIn();
            Station(room, 4);
            Assert.True(room.ui.CheckIsActive("GameShop"));
            Assert.True(room.ui.CheckIsActive("Header"));   // with its back button
            Station(room, 5);
            Assert.False(room.ui.CheckIsActive("GameShop"));
            Station(room, 1);
            Assert.True(room.ui.CheckIsActive("Customization"));
            Assert.Equal(40f, room.cam.camera.fieldOfView);
            Click(room.custom, CustomizationButton.BODY, CustomizationButton.LEFT);

            // With an empty name, going back keeps the panel open and saves nothing, so the
            // default name Player remains.
            room.custom.nameInput.text = "";
            Station(room, 5);
            Assert.True(room.ui.CheckIsActive("Customization"));
            Assert.Equal("Player", PlayerDataManager.Instance.characterData.FullName);

            room.custom.nameInput.text = "Bo";
            Station(room, 5);
            Assert.False(room.ui.CheckIsActive("Customization"));
            Assert.True(room.ui.CheckIsActive("MainPanel"));
            Assert.Equal(60f, room.cam.camera.fieldOfView);
            // The BODY, LEFT choice made above is saved as BodySize 1.
            Assert.Equal(1, PlayerDataManager.Instance.characterData.BodySize);
            Relaunch();
            Assert.Equal("Bo", PlayerDataManager.Instance.characterData.FullName);
        }

        [Fact]
        public void TrainingThatHasRunItsTimeRaisesItsStatOnce()
        {
            Room room = WalkIn();
            Station(room, 3);
            Assert.True(room.ui.CheckIsActive("Training"));
            // Of these two clicks, the asserts show Defense is the stat in training and Offense
            // stays at its base of 30.
            room.training.OnTrainingClick(2);
            room.training.OnTrainingClick(1);
            Engine.Run(0.5f);
            Assert.True(PlayerDataManager.Instance.IsTraining);
            Assert.Equal(30, PlayerDataManager.Instance.characterData.Defense);

            Relaunch();
            // Moving the start time an hour back makes the training count as finished on the next
            // visit.
            PlayerDataManager.Instance.TrainingLastStartedTime = DateTime.Now.AddHours(-1);
            room = WalkIn();
            Assert.Equal(31, PlayerDataManager.Instance.characterData.Defense);
            Assert.Equal(30, PlayerDataManager.Instance.characterData.Offense);
            Assert.Equal("00:00:00", room.training.trainingTimeTxt.text);
            // A further visit does not raise the stat again, and IsTraining is cleared.
            Relaunch();
            WalkIn();
            Assert.Equal(31, PlayerDataManager.Instance.characterData.Defense);
            Assert.False(PlayerDataManager.Instance.IsTraining);
        }

        [Fact]
        public void OverallStatsShowBasePlusEquipmentAndTheRecords()
        {
            PlayerDataManager player = PlayerDataManager.Instance;
            // With a base of 30 in each stat, adding 12 to slot 1 and 5 to slot 3 gives the 42, 30
            // and 35 checked below. The offense bar fills to 42/100 = 0.42.
            player.UpdatePlayerEquipmentStat(1, 12);
            player.UpdatePlayerEquipmentStat(3, 5);
            player.gameplayData.SmashSpeed = 250;
            // 3 wins out of 4 games shows as 75%.
            player.gameplayData.totalGamePlayed = 4;
            player.gameplayData.totalWin = 3;
            SaveManager.SetKey(DataKey.KEY_TOURNAMENT_COUNT, "2|0|2|1|1|1|0|1|0|0|0|1|1|0|0|0|0");

            Room room = WalkIn();
            Station(room, 2);
            Assert.True(room.ui.CheckIsActive("OverallStat"));
            Assert.Equal(new[] { "42", "30", "35" }, new[] { room.view.a_offense_value_txt.text, room.view.a_defense_value_txt.text, room.view.a_accuracy_value_txt.text });
            Assert.Equal(0.42f, room.view.a_offense_stat_img.fillAmount, 3);
            Assert.Equal("250", room.view.a_playerStat_txt[1].text);
            Assert.Equal("Win\n1", room.view.a_tournament_txt[1].text);
            Assert.Equal("Lose\n1", room.view.a_tournament_txt[5].text);
            Assert.Equal("75%", room.view.a_multiplayer_txt[3].text);
            // Only trophies 1 and 4 remain for these stored records.
            Assert.Equal(new[] { true, false, false, true }, Array.ConvertAll(new[] { 1, 2, 3, 4 }, i => GameObject.Find("JS15_trophy_" + i) != null));
        }

        [Fact]
        public void AvatarIsTheSavedCharacterInItsBodyAndIsCaptured()
        {
            CharacterData me = PlayerDataManager.Instance.characterData;
            me.BodySize = 3;
            me.Hair = 1;
            me.HairColor = 3;
            me.BodyColor = 1;
            // The saved BodySize 3 selects this large-body prefab, which carries CharDataHolder
            // and CustomizationLoad.
            Engine.SetResource("Prefabs/Character/Player/Avatar/Player_Large", Body("Player_Large", null, typeof(CharDataHolder), typeof(CustomizationLoad)));
            PlayerAvatarController avatar = Add("PlayerAvatar", null, typeof(PlayerAvatarController)).GetComponent<PlayerAvatarController>();
            avatar.playerType = PlayerType.PLAYER;
            avatar.targetCamera = Add("AvatarCam", null, typeof(Camera)).GetComponent<Camera>();
            List<Sprite> captured = new List<Sprite>();
            avatar.OnCaptureComplete += (type, sprite) => captured.Add(sprite);

            // Creating the avatar twice still leaves a single model child.
            avatar.CreatePlayerAvatar();
            avatar.CreatePlayerAvatar();
            // One capture fires OnCaptureComplete once and turns the target camera off.
            avatar.GetCapturedSprite(avatar.gameObject);
            Engine.Run(0.1f);

            Assert.Equal(1, avatar.transform.childCount);
            Transform model = avatar.transform.GetChild(0);
            // The model holds the very CharacterData instance that was edited above, not a copy.
            Assert.Same(me, model.GetComponent<CharDataHolder>().CharData);
            Assert.True(model.Find("hair_G/Hair1").gameObject.activeSelf);
            Assert.False(model.Find("hair_G/Hair0").gameObject.activeSelf);
            Assert.Equal((Color)new Color32(255, 236, 79, 255), model.Find("hair_G/Hair1").renderer.material.color);
            Assert.Equal((Color)new Color32(232, 172, 119, 255), model.Find("head_G/Head0").renderer.material.color);
            Assert.Single(captured);
            Assert.False(avatar.targetCamera.enabled);
        }
    }
}
