/*
 * Plays the debug popup, the simulator and three other scenes, checking hearts, coins and labels
 * after clicks, typed text and timed waits. Every test writes its save into one temporary folder
 * made per test run, so saving, loading and a scene set up by SceneLoader.Setup all read the same
 * data. A later scene is reached by Setup followed by Load, which starts it from the save just
 * written.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.Play
{
    [Collection("Engine")]
    public class DebugAndScenesTests
    {
        /// <summary>
        /// One GUID-named folder per run, shared by the tests of this class, each of which begins a
        /// new player in it.
        /// </summary>
        static readonly string Data = Path.Combine(Path.GetTempPath(), "DebugAndScenesTests", Guid.NewGuid().ToString("N"));

        [Fact]
        public void DebugPopupSavesLoadsGrantsAndStartsNew()
        {
            Player.New(dataDir: Data);
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickGem100");
            // The 10 hearts a new player has, plus the 10000 one click of the 1000-heart button
            // adds.
            Assert.Equal(10 + 10 * 1000, Player.Hearts);
            Assert.Equal(100, UserManager.Inst.GetGemResource().Amount);
            SceneLoader.Click("DebugPopup.OnClickSave");
            // Saving closes the debug popup.
            Assert.DoesNotContain(SceneLoader.OnScreen(), p => p.Key == "popup DebugPopup");

            // Load reloads the scene from the save: the unsaved hearts are gone.
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickLoad");
            // The saved 10010 comes back and is shown as "10.010A".
            Assert.Equal(10010, Player.Hearts);
            Assert.Equal("10.010A", Player.Label("/BasicResource"));
            Assert.Equal("100", Player.Label("/GemResource"));

            // New clears the save and starts over.
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickNew");
            Assert.Equal(0, Player.Hearts);
            Assert.Equal(0, UserManager.Inst.GetGemResource().Amount);
            Assert.Equal("0", Player.Label("/BasicResource"));
        }

        [Fact]
        public void SimulationPopupListsTheStepsToTheTargetAndSavesTheSimulatedState()
        {
            Player.PastIntro(Data);
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickSimulator");
            // No taps a second and no room item: nothing pays, so the run ends at once.
            SceneLoader.TypeText("tapCountPerSec", "0");
            SceneLoader.TypeText("tapGeneratorLevel", "10");
            SceneLoader.TypeText("limitHour", "1");
            SceneLoader.Click("SimulationPopup.OnClickSimulate");
            // With no taps nothing pays, so the only log line has level 1 staying 1.
            Assert.Equal("[00:00:00] 소녀 레벨 1 => 1", Player.Label("SimulationPopup(Clone)/LevelLog"));
            SceneLoader.TypeText("tapCountPerSec", "5");
            SceneLoader.Click("SimulationPopup.OnClickSimulate");
            Assert.EndsWith("소녀 레벨 1 => 10", Player.Label("SimulationPopup(Clone)/LevelLog"));
            // The second log row is the upgrade from 1 to 2 costing 100 hearts, taking 100 down to
            // 0.
            Assert.EndsWith("Yuna 1=>2 (-100) h:100->0", Player.Label("/log/row1"));
            // Simulating leaves the live player unchanged; only the popup's save applies the
            // simulated level.
            Assert.Equal(1, UserManager.Inst.GetTapSkillProcessor().TapGeneratorLevel);

            // Its save writes the simulated state, which the reloaded scene shows.
            SceneLoader.Click("SimulationPopup.OnClickSave");
            Assert.Equal(10, UserManager.Inst.GetTapSkillProcessor().TapGeneratorLevel);
            Assert.Equal("Lv.10", Player.Label("tapResourceGeneratorSlot/Level"));
            // The saved file itself holds level 10 as its highest generator level.
            Assert.Equal(10, UserBinary.Load().userResourceGeneratorList.Max(g => g.Level));
        }

        [Fact]
        public void SimulationStartsFromTheSavedHearts()
        {
            Player.New(heartClicks: 1, dataDir: Data);
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickSimulator");
            SceneLoader.TypeText("tapGeneratorLevel", "2");
            SceneLoader.Click("SimulationPopup.OnClickSimulate");
            // One heart click saves 10020 hearts; the first upgrade takes 100, leaving 9920.
            Assert.EndsWith("Yuna 1=>2 (-100) h:10.020A->9.920A", Player.Label("/log/row0"));
        }

        [Fact]
        public void HeartsOfAThousandToThe26thShowTheZSuffix()
        {
            Player.New(heartClicks: 26, dataDir: Data);
            Assert.Equal("10.263Z", Player.Label("/BasicResource"));
        }

        [Fact]
        public void OtherScenesTapTickUpgradeAndPayCoins()
        {
            // YunaRoomLogicSceneConfig, on the main scene's save with hearts from the debug popup.
            Player.New(dataDir: Data);
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickSave");
            SceneLoader.Setup(Data);
            SceneLoader.Load("YunaRoomLogicSceneConfig");
            Player.Tap("YunaRoomLogicSceneConfig");
            // One tap pays 10: 10010 becomes 10020, and the counting effect shows "10".
            Assert.Equal(10020, Player.Hearts);
            Assert.Equal("10", Player.Label("countingPool/origin(Clone)/label"));
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade", 0);
            // Upgrading the first slot costs 1600 hearts.
            Assert.Equal(10020 - 1600, Player.Hearts);
            Assert.Equal("Lv.1", Player.Label("GeneratorSlot_2/Level"));
            // Waiting 1.1 seconds lets at least one +50 tick land.
            SceneLoader.Wait(1.1);
            Assert.Equal("+50", Player.Label("/TickIncomeResource"));
            Assert.True(Player.Hearts >= 10020 - 1600 + 50);

            // YunaRoomScene: a held press pays a coin at once, then at most one each 0.1 s.
            SceneLoader.Setup(Data);
            SceneLoader.Load("YunaRoomScene");
            SceneLoader.Click("YunaRoomScene.OnPressStartBattleTab");
            SceneLoader.Frames(20);
            Assert.Equal("1", Player.Label("/amountCoin"));
            SceneLoader.Wait(0.35);
            SceneLoader.Click("YunaRoomScene.OnPressFinishBattleTab");
            // Pressing pays one coin at once, then at most one per 0.1 s over the 0.35 s held; the
            // range allows for frame timing.
            Assert.InRange(int.Parse(Player.Label("/amountCoin")), 2, 4);
            string coins = Player.Label("/amountCoin");
            SceneLoader.Wait(0.2);
            // After the release no more coins come.
            Assert.Equal(coins, Player.Label("/amountCoin"));
            // Two touches held, one lifted: the other keeps paying.
            SceneLoader.Click("YunaRoomScene.OnPressStartBattleTab");
            SceneLoader.Click("YunaRoomScene.OnPressStartBattleTab");
            SceneLoader.Click("YunaRoomScene.OnPressFinishBattleTab");
            coins = Player.Label("/amountCoin");
            SceneLoader.Wait(0.25);
            Assert.NotEqual(coins, Player.Label("/amountCoin"));

            // BattleScene: each tap shows the next thinking note; the third wraps and pays a coin.
            SceneLoader.Setup(Data);
            SceneLoader.Load("BattleScene");
            // The last loaded SpriteAnimationLoopClick drives the thinking note whose sprite is
            // checked.
            UISprite note = ((SpriteAnimationLoopClick)Resources.FindObjectsOfTypeAll(typeof(SpriteAnimationLoopClick)).Last()).GetComponent<UISprite>();
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            Assert.Equal("note_1", note.spriteName);
            Assert.Equal("0", Player.Label("/amountCoin"));
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            Assert.Equal("note_2", note.spriteName);
            // The third tap shows note_2 and pays the first coin.
            Assert.Equal("1", Player.Label("/amountCoin"));
        }

        [Fact]
        public void CountingEffectShowsEachTapInItsOwnInstance()
        {
            Player.New(dataDir: Data);
            Player.Tap();
            Player.Tap();
            string[] counts = SceneLoader.OnScreen().Where(p => p.Key.Contains("countingPool/")).Select(p => p.Value).ToArray();
            // Each tap shown keeps its own pooled label, so all three read "10" instead of one
            // label being reused.
            Assert.Equal(new[] { "10", "10", "10" }, counts);
        }
    }
}
