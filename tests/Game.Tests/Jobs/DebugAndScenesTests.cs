using System;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    [Collection("Engine")]
    public class DebugAndScenesTests
    {
        static readonly string Data = Path.Combine(Path.GetTempPath(), "DebugAndScenesTests", Guid.NewGuid().ToString("N"));

        static BigInteger Hearts { get { return UserManager.Inst.GetHeartResource().Amount; } }

        static string Label(string pathEnd)
        {
            return SceneLoader.OnScreen().First(p => p.Key.EndsWith(pathEnd)).Value;
        }

        /// <summary>The main scene as a new player (the debug popup's New), past the intro.</summary>
        static void NewPlayer()
        {
            SceneLoader.Setup(Data);
            SceneLoader.Load("YunaRoomSkillSceneConfig");
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickNew");
            SceneLoader.Frames(5);
            SceneLoader.Click("CommonPopupOne.Close");
        }

        static void Tap(string scene)
        {
            SceneLoader.Click(scene + ".OnPressStartBattleTab");
            SceneLoader.Click(scene + ".OnPressFinishBattleTab");
        }

        [Fact]
        public void DebugPopupSavesLoadsGrantsTogglesAutoTorchAndStartsNew()
        {
            NewPlayer();
            Tap("YunaRoomSkillSceneConfig");
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickGem100");
            Assert.Equal(10 + 10 * 1000, Hearts);
            Assert.Equal(100, UserManager.Inst.GetGemResource().Amount);
            SceneLoader.Click("DebugPopup.OnClickSave");
            Assert.DoesNotContain(SceneLoader.OnScreen(), p => p.Key == "popup DebugPopup");

            // Load reloads the scene from the save: the unsaved hearts are gone.
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickLoad");
            Assert.Equal(10010, Hearts);
            Assert.Equal("10.010A", Label("/BasicResource"));
            Assert.Equal("100", Label("/GemResource"));

            // AutoTorch: a held press repeats the tap every 0.1 s.
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickAutoTorch");
            try
            {
                SceneLoader.Click("YunaRoomSkillSceneConfig.OnPressStartBattleTab");
                SceneLoader.Wait(0.45);
                SceneLoader.Click("YunaRoomSkillSceneConfig.OnPressFinishBattleTab");
                Assert.InRange(Hearts, 10010 + 2 * 10, 10010 + 5 * 10);
            }
            finally
            {
                SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
                SceneLoader.Click("DebugPopup.OnClickAutoTorch");
            }
            Assert.False(DebugPopup.AutoTorch);

            // New clears the save and starts over.
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickNew");
            Assert.Equal(0, Hearts);
            Assert.Equal(0, UserManager.Inst.GetGemResource().Amount);
            Assert.Equal("0", Label("/BasicResource"));
        }

        [Fact]
        public void SimulationPopupListsTheStepsToTheTargetAndSavesTheSimulatedState()
        {
            NewPlayer();
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickSimulator");
            SceneLoader.TypeText("tapCountPerSec", "5");
            SceneLoader.TypeText("tapGeneratorLevel", "10");
            SceneLoader.TypeText("limitHour", "1");
            SceneLoader.Click("SimulationPopup.OnClickSimulate");
            Assert.EndsWith("소녀 레벨 1 => 10", Label("SimulationPopup(Clone)/LevelLog"));
            Assert.EndsWith("Yuna 1=>2 (-100) h:100->0", Label("/log/row1"));
            Assert.Equal(1, UserManager.Inst.GetTapSkillProcessor().TapGeneratorLevel);

            // Its save writes the simulated state, which the reloaded scene shows.
            SceneLoader.Click("SimulationPopup.OnClickSave");
            Assert.Equal(10, UserManager.Inst.GetTapSkillProcessor().TapGeneratorLevel);
            Assert.Equal("Lv.10", Label("tapResourceGeneratorSlot/Level"));
            Assert.Equal(10, UserBinary.Load().userResourceGeneratorList.Max(g => g.Level));
        }

        [Fact]
        public void OtherScenesTapTickUpgradeAndPayCoins()
        {
            // YunaRoomLogicSceneConfig, on the main scene's save with hearts from the debug popup.
            NewPlayer();
            Tap("YunaRoomSkillSceneConfig");
            SceneLoader.Click("YunaRoomSkillSceneConfig.OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickHeart1000");
            SceneLoader.Click("DebugPopup.OnClickSave");
            SceneLoader.Setup(Data);
            SceneLoader.Load("YunaRoomLogicSceneConfig");
            Tap("YunaRoomLogicSceneConfig");
            Assert.Equal(10020, Hearts);
            Assert.Equal("10", Label("countingPool/origin(Clone)/label"));
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade", 0);
            Assert.Equal(10020 - 1600, Hearts);
            Assert.Equal("Lv.1", Label("GeneratorSlot_2/Level"));
            SceneLoader.Wait(1.1);
            Assert.Equal("+50", Label("/TickIncomeResource"));
            Assert.True(Hearts >= 10020 - 1600 + 50);

            // YunaRoomScene: a held press pays a coin at once, then at most one each 0.1 s.
            SceneLoader.Setup(Data);
            SceneLoader.Load("YunaRoomScene");
            SceneLoader.Click("YunaRoomScene.OnPressStartBattleTab");
            SceneLoader.Frames(20);
            Assert.Equal("1", Label("/amountCoin"));
            SceneLoader.Wait(0.35);
            SceneLoader.Click("YunaRoomScene.OnPressFinishBattleTab");
            Assert.InRange(int.Parse(Label("/amountCoin")), 2, 4);
            string coins = Label("/amountCoin");
            SceneLoader.Wait(0.2);
            Assert.Equal(coins, Label("/amountCoin"));

            // BattleScene: each tap shows the next thinking note; the third wraps and pays a coin.
            SceneLoader.Setup(Data);
            SceneLoader.Load("BattleScene");
            UISprite note = ((SpriteAnimationLoopClick)Resources.FindObjectsOfTypeAll(typeof(SpriteAnimationLoopClick)).Last()).GetComponent<UISprite>();
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            Assert.Equal("note_1", note.spriteName);
            Assert.Equal("0", Label("/amountCoin"));
            SceneLoader.Click("BattleScene.OnPressStartBattleTab");
            Assert.Equal("note_2", note.spriteName);
            Assert.Equal("1", Label("/amountCoin"));
        }

        [Fact]
        public void CountingEffectShowsEachTapInItsOwnInstance()
        {
            NewPlayer();
            Tap("YunaRoomSkillSceneConfig");
            Tap("YunaRoomSkillSceneConfig");
            Tap("YunaRoomSkillSceneConfig");
            string[] counts = SceneLoader.OnScreen().Where(p => p.Key.Contains("countingPool/")).Select(p => p.Value).ToArray();
            Assert.Equal(new[] { "10", "10", "10" }, counts);
        }
    }
}
