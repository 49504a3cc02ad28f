using System;
using System.IO;
using System.Linq;
using System.Numerics;
using DefineStruct;
using UnityEngine;
using Xunit;

namespace Game.Tests.Play
{
    /// <summary>
    /// Upgrades of the room items and of Yuna, their double bonus, the tabs and panels, the sounds
    /// and the analytics, played in the main scene from the example start.
    /// </summary>
    [Collection("Engine")]
    public class UpgradeTests
    {
        const string Main = Player.Main;
        const string Slot2 = Main + "/generatorUIGrid/GeneratorSlot_2/";
        const string Yuna = Main + "/tapSkillFrame/tapResourceGeneratorSlot/";

        /// <summary>A new player with hearts and gems from the debug popup (see Player.New), every popup past the intro closed.</summary>
        static void NewPlayer(int heartClicks, int gemClicks = 0)
        {
            Player.New(heartClicks, gemClicks, closeAll: true);
        }

        static void Click(string classDotMethod, int times = 1, int index = 0)
        {
            for (int i = 0; i < times; ++i)
                SceneLoader.Click(classDotMethod, index);
        }

        /// <summary>The tutorial played through: Yuna and room item 1 to Lv.31, both doubled, a costume bought.</summary>
        static void PastTutorial()
        {
            NewPlayer(heartClicks: 4);
            Click("TapResourceGeneratorSlot.OnClickUpgrade_10", 3);
            Click("TapResourceGeneratorSlot.OnClickDoubleBonus");
            Click("GeneratorSlot.OnClickUpgrade");
            Click("GeneratorSlot.OnClickUpgrade_10", 3);
            Click("GeneratorSlot.OnClickDoubleBonus");
            Click("CostumeSlot.OnClickBuy");
            SceneLoader.Frames(30);
            Player.CloseAll();
            Assert.False(UserManager.Inst.IsTutorial());
        }

        [Fact]
        public void RoomItemUpgradesPayTheirCostRaiseIncomeAndShowTheProp()
        {
            NewPlayer(heartClicks: 3);
            Assert.False(Player.Shown(Main + "/roomUpgrade/prop2/m_spriteProp"));

            // x1 buys the item for the cost it shows: 50 hearts a second, the costumes' and the
            // shop's offers follow, and the prop is unlocked in the room with the level-up sound.
            BigInteger before = Player.Hearts;
            string cost = Player.Label(Slot2 + "UpgradeCost_1");
            Click("GeneratorSlot.OnClickUpgrade");
            Assert.Equal(cost, (before - Player.Hearts).ToUIString());
            Assert.Equal("Lv.1", Player.Label(Slot2 + "Level"));
            Assert.Equal("+50 per second", Player.Label(Main + "/TickIncomeAmount"));
            Assert.Equal("Requires: [00ff00]V[-] Room Item 1", Player.Label("CostumeSlot_1/Desc"));
            Assert.Equal("Watch an ad to get 1.750A Hearts.", Player.Label("ShopSlot(Clone)/Desc"));
            Camera zoom = GameObject.Find("ZoomInCameraManager/m_cZoomInCamera").GetComponent<Camera>();
            SceneLoader.Frames(100);
            Assert.True(Player.Shown(Main + "/roomUpgrade/prop2/m_spriteProp"));
            Assert.Contains("m_audioClipLevelUpSound", AudioSource.Played);

            // Meanwhile the screen wiped to the zoom camera, whose tween object moved to the prop
            // as it zoomed from 1 to 0.75; then both return and the wipe back hides the object.
            Assert.InRange(zoom.orthographicSize, 0.75f, 0.77f);
            Assert.True(Player.Shown("ZoomInCameraManager/m_goTweenObject"));
            SceneLoader.Frames(120);
            Assert.InRange(zoom.orthographicSize, 0.98f, 1f);
            Assert.False(Player.Shown("ZoomInCameraManager/m_goTweenObject"));

            // x10 and x100 pay ten and a hundred levels at once.
            before = Player.Hearts;
            cost = Player.Label(Slot2 + "UpgradeCost_10_1");
            Click("GeneratorSlot.OnClickUpgrade_10");
            Assert.Equal(cost, (before - Player.Hearts).ToUIString());
            Assert.Equal("Lv.11", Player.Label(Slot2 + "Level"));
            Assert.Equal("+550 per second", Player.Label(Main + "/TickIncomeAmount"));
            before = Player.Hearts;
            cost = Player.Label(Slot2 + "UpgradeCost_100_1");
            Click("GeneratorSlot.OnClickUpgrade_100");
            Assert.Equal(cost, (before - Player.Hearts).ToUIString());
            Assert.Equal("Lv.111", Player.Label(Slot2 + "Level"));
            Assert.Equal("+5.550A per second", Player.Label(Main + "/TickIncomeAmount"));
        }

        [Fact]
        public void TwoRoomItemsBoughtAtOnceStillWipeBack()
        {
            // The second item's wipe restarts the first's fade-in; the wipe back still runs and
            // hides the tween object.
            NewPlayer(heartClicks: 4);
            Click("TapResourceGeneratorSlot.OnClickUpgrade_10", 3);
            Click("GeneratorSlot.OnClickUpgrade");
            Click("GeneratorSlot.OnClickUpgrade", 1, 1);
            SceneLoader.Frames(300);
            Assert.True(Player.Shown(Main + "/roomUpgrade/prop3/m_spriteProp"));
            Assert.False(Player.Shown("ZoomInCameraManager/m_goTweenObject"));
        }

        [Fact]
        public void AnUnaffordableUpgradeIsDisabledAndBuysNothing()
        {
            // 10 hearts do not cover room item 1 (1.600A).
            NewPlayer(heartClicks: 0);
            Assert.True(Player.Shown(Slot2 + "upgrade/disabled"));
            Click("GeneratorSlot.OnClickUpgrade");
            Click("GeneratorSlot.OnClickUpgrade_100");
            Assert.Equal(10, Player.Hearts);
            Assert.Equal("Not owned", Player.Label(Slot2 + "Level"));
            Assert.Equal("+0 per second", Player.Label(Main + "/TickIncomeAmount"));
        }

        [Fact]
        public void YunaUpgradesRaiseTapIncomeAndGrantTheSkillsOnce()
        {
            NewPlayer(heartClicks: 9);
            Click("TapResourceGeneratorSlot.OnClickUpgrade");
            Assert.Equal("+20 per tap", Player.Label(Main + "/TabIncomeAmount"));
            Click("TapResourceGeneratorSlot.OnClickUpgrade_10");
            Assert.Equal("Lv.12", Player.Label(Yuna + "Level"));
            Assert.Equal("+120 per tap", Player.Label(Main + "/TabIncomeAmount"));

            // Lv.100, 300 and 500 grant skills 1, 2 and 3, each with its popup after the tutorial's.
            Click("TapResourceGeneratorSlot.OnClickUpgrade_100", 5);
            Assert.Equal("Lv.512", Player.Label(Yuna + "Level"));
            Assert.Equal("+5.120A per tap", Player.Label(Main + "/TabIncomeAmount"));
            Assert.Equal(new[] { "skill Auto Tap", "skill Tap Burst", "skill Tap Boost" }, Player.CloseAll().Where(p => p.StartsWith("skill ")));
            Assert.All(UserManager.Inst.GetTapSkillProcessor().ActiveSkillDataList, s => Assert.Equal(1, s.UserSkill.Level));
        }

        [Fact]
        public void DoubleBonusShowsEvery25LevelsAndDoublesThatIncome()
        {
            NewPlayer(heartClicks: 3);
            Click("TapResourceGeneratorSlot.OnClickUpgrade_10", 2);
            Assert.False(Player.Shown(Yuna + "DoubleBonus"));
            Click("TapResourceGeneratorSlot.OnClickUpgrade_10");
            Assert.True(Player.Shown(Yuna + "DoubleBonus"));
            Assert.Equal("+310 per tap", Player.Label(Main + "/TabIncomeAmount"));
            Click("TapResourceGeneratorSlot.OnClickDoubleBonus");
            Assert.False(Player.Shown(Yuna + "DoubleBonus"));
            Assert.Equal("+620 per tap", Player.Label(Main + "/TabIncomeAmount"));
            Assert.Contains(SceneLoader.OnScreen(), p => p.Value == "Yuna income doubled!");

            Click("GeneratorSlot.OnClickUpgrade");
            Click("GeneratorSlot.OnClickUpgrade_10", 3);
            Assert.True(Player.Shown(Slot2 + "DoubleBonus"));
            Assert.Equal("+1.550A per second", Player.Label(Main + "/TickIncomeAmount"));
            Click("GeneratorSlot.OnClickDoubleBonus");
            Assert.False(Player.Shown(Slot2 + "DoubleBonus"));
            Assert.Equal("+3.100A per second", Player.Label(Main + "/TickIncomeAmount"));
            Assert.Contains(SceneLoader.OnScreen(), p => p.Value == "Room Item 1 income doubled!");
        }

        [Fact]
        public void TabsCheckTheirTabAndPanelsPlayTheirClips()
        {
            PastTutorial();
            Click(Main + ".OnClickGeneratorTab");
            foreach (string tab in new[] { "Tab", "Generator", "Costume", "Shop" })
            {
                Assert.Equal(tab == "Generator", Player.Shown(Main + "/" + tab + "TabChecked"));
                Assert.Equal(tab != "Generator", Player.Shown(Main + "/" + tab + "TabDefault"));
            }

            Animation ui = GameObject.Find(Main + "/m_aniUIOnOff").GetComponent<Animation>();
            Click(Main + ".OnClickClose");
            Assert.True(ui["m_clipUIOff"].enabled);
            Click(Main + ".OnClickExpand");
            Assert.True(ui["m_clipUIExpand"].enabled);
            Assert.False(ui["m_clipUIOff"].enabled);

            // An upgrade above Lv.1 slides out that slot's x10/x100 panel; the others slide back.
            Func<int, bool> expanded = id => GameObject.Find(Main + "/generatorUIGrid/GeneratorSlot_" + id + "/m_animExpandButton").GetComponent<Animation>().isPlaying;
            Click("GeneratorSlot.OnClickUpgrade", 2, 1);
            Assert.True(expanded(3));
            Click("GeneratorSlot.OnClickUpgrade");
            Assert.True(expanded(2));
            Assert.False(expanded(3));
        }

        [Fact]
        public void ClicksLevelUpsAndSkillsPlayTheirSounds()
        {
            NewPlayer(heartClicks: 5, gemClicks: 2);
            int played = AudioSource.Played.Count;
            Click("TapResourceGeneratorSlot.OnClickUpgrade_100");
            Click("ActiveTapSkillSlot.OnClickUpgrade");
            Click("ActiveTapSkillCooltimeSlot.OnClick");
            Assert.Equal(new[] { "m_audioClipLevelUpSound", "m_audioClipClickButton", "m_audioClipActivateSkill" }, AudioSource.Played.Skip(played));
        }

        [Fact]
        public void AnalyticsLogEachEventOnceAfterASceneReload()
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                // New reloads the scene, whose FirebaseManager starts again. Yuna's Lv.100 trigger
                // fires once, though she passes it twice.
                NewPlayer(heartClicks: 5);
                Click("GeneratorSlot.OnClickUpgrade");
                Click("TapResourceGeneratorSlot.OnClickUpgrade_100", 2);
                Click("CostumeSlot.OnClickBuy");
            }
            finally
            {
                Console.SetOut(console);
            }
            string[] lines = log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
            int costume = UserManager.Inst.GetCurrentCostumeItem().CostumeItemId;
            foreach (string e in new[] { "attain_object 2 = 1", "level_up skill1 = 1", "attain_dress " + costume + " = 1" })
                Assert.Single(lines, "Firebase Analytics: event " + e);
        }
    }
}
