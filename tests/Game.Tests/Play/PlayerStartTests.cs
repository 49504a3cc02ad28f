/*
 * Plays the main scene as a new player would, through SceneLoader clicks, frame steps and
 * real-time waits, and checks the results in UserManager and in the on-screen labels. Each test
 * gets its own temp data folder through dataDir, because xUnit builds a new instance per test.
 * Restart and ComeBackAfter relaunch on that same folder to load what was saved. Static engine
 * state, such as DebugPopup.AutoTorch and UnbiasedTime's offset, is set inside a test and put back
 * there. The Engine collection keeps these tests from running in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;

namespace Game.Tests.Play
{
    /// <summary>The main scene played from the example start: a new player, taps, income, talk, save and load, idle income, keys.</summary>
    [Collection("Engine")]
    public class PlayerStartTests
    {
        const string Main = Player.Main;

        /// <summary>
        /// A new GUID path for each test instance; Player.Launch hands it to SceneLoader.Setup.
        /// </summary>
        string dataDir = Path.Combine(Path.GetTempPath(), "PlayerStartTests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The app comes back and quits, then starts again with the same data folder (resumed first:
        /// UserManager lives on in this process, and a new process starts unpaused).
        /// </summary>
        void Restart()
        {
            SceneLoader.Resume();
            SceneLoader.Quit();
            Player.Launch(dataDir);
        }

        /// <summary>A new player past the intro, with the tutorial popup closed.</summary>
        void NewPlayerInGame()
        {
            Player.StartNew(dataDir);
            // Three frames are enough for the intro animation to end and open the tutorial popup
            // that the next line closes; NewPlayerSeesTheIntroThenTheTutorial shows that two
            // suffice.
            SceneLoader.Frames(3);
            SceneLoader.Click("CommonPopupOne.Close");
        }

        /// <summary>The label at exactly this path, or null.</summary>
        static string Label(string path)
        {
            // Unlike Player.Label, which matches the end of a path and throws when nothing
            // matches, this needs the whole path and yields null, so asserts can compare the
            // result directly.
            return SceneLoader.OnScreen().Where(p => p.Key == path).Select(p => p.Value).FirstOrDefault();
        }

        [Fact]
        public void NewPlayerSeesTheIntroThenTheTutorial()
        {
            Player.StartNew(dataDir);
            // Right after New, before any frame runs, the tutorial has not started (quest 0) and
            // no popup is open.
            Assert.Equal(0, UserManager.Inst.GetTutorialQuestId());
            Assert.Equal("0", Label(Main + "/BasicResource"));
            Assert.Equal("0", Label(Main + "/GemResource"));
            Assert.Equal("+10 per tap", Label(Main + "/TabIncomeAmount"));
            Assert.Equal("+0 per second", Label(Main + "/TickIncomeAmount"));
            // FindObjectsOfTypeAll can also return objects outside the loaded scene, so this keeps
            // the Intro whose GameRoot is the scene's root; Single fails on none or several.
            Intro intro = Resources.FindObjectsOfTypeAll(typeof(Intro)).Cast<Intro>().Single(i => i.GameRoot == SceneLoader.Scene.gameObject);
            Assert.False(Player.IsOpen("CommonPopupOne"));

            // The intro's animation ends: AnimationFinished -> Intro.OnGameStart -> Tutorial().
            SceneLoader.Frames(2);
            Assert.False(intro.NextIntroDirectionRoot.activeSelf);
            Assert.Equal(1, UserManager.Inst.GetTutorialQuestId());
            Assert.Equal(TableManager.Inst.GetFirstConversation(), Label(Main + "/yunaTalk/text"));
            Assert.True(Player.IsOpen("CommonPopupOne"));
            Assert.Equal(GgUtil.GetSystemString(eSystemStringType.Tutorial_2000022), Label("UI Root/Camera/CommonPopupOne(Clone)/text"));
        }

        [Fact]
        public void TapPaysTapIncomeAndAutoTorchHoldRepeatsEveryTenthSecond()
        {
            NewPlayerInGame();
            // AutoTorch is static, so it is cleared before the plain tap and again at the end,
            // keeping other tests from inheriting it.
            DebugPopup.AutoTorch = false;
            Player.Tap();
            Assert.Equal(10, Player.Hearts);
            Assert.Equal("10", Label(Main + "/BasicResource"));
            Assert.Equal("10", Label(Main + "/countingPool/origin(Clone)/label"));
            // Yuna reacts: her voice fades up.
            YunaSoundHodler yuna = Resources.FindObjectsOfTypeAll(typeof(YunaSoundHodler)).Cast<YunaSoundHodler>().Single(y => y.transform.parent != null);
            // Ten frames give the voice fade time to pass the 0.3 threshold.
            SceneLoader.Frames(10);
            Assert.True(yuna.AudioObject.GetComponent<AudioSource>().volume > 0.3f);

            SceneLoader.Click(Main + ".OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickAutoTorch");
            // The stopwatch measures the real hold time, which caps how many repeats can have
            // happened.
            Stopwatch held = Stopwatch.StartNew();
            SceneLoader.Click(Main + ".OnPressStartBattleTab");
            SceneLoader.Wait(0.5);
            SceneLoader.Click(Main + ".OnPressFinishBattleTab");
            double seconds = held.Elapsed.TotalSeconds;
            // Taps paid during the hold are the hearts beyond the first 10, divided by 10 per tap;
            // for example, 60 hearts gives 5 taps.
            BigInteger taps = (Player.Hearts - 10) / 10;
            // At least 3 repeats in half a second, and at most one per 0.1 s of real hold plus
            // one; a 0.52 s hold allows up to 6.2.
            Assert.InRange((double)taps, 3, seconds / 0.1 + 1);
            Assert.Equal(Player.Hearts.ToString(), Label(Main + "/BasicResource"));
            // Every floating counter label still on screen shows 10, one label per tap.
            Assert.All(SceneLoader.OnScreen().Where(p => p.Key.StartsWith(Main + "/countingPool/")), p => Assert.Equal("10", p.Value));
            BigInteger released = Player.Hearts;
            // Waiting 0.15 s is longer than one 0.1 s repeat, so an unchanged total shows that the
            // release stopped the hold.
            SceneLoader.Wait(0.15);
            Assert.Equal(released, Player.Hearts);

            // With the device clock a minute ahead of the unbiased one, a hold still repeats.
            UnbiasedTime.Instance.timeOffset = 60;
            SceneLoader.Click(Main + ".OnPressStartBattleTab");
            SceneLoader.Wait(0.5);
            SceneLoader.Click(Main + ".OnPressFinishBattleTab");
            // The offset is reset right after the release, before the assert.
            UnbiasedTime.Instance.timeOffset = 0;
            // Four taps of 10 within the 0.5 s hold show that the skewed clock did not stall the
            // repeat.
            Assert.True(Player.Hearts - released >= 40);
            DebugPopup.AutoTorch = false;
        }

        [Fact]
        public void PassiveIncomeTicksEachSecondWithSkill3BonusAndNotWhilePaused()
        {
            NewPlayerInGame();
            Player.Tap();
            Player.Grant(9);
            // Yuna Lv.501 grants skill 3; the first room item earns 50 a second.
            for (int i = 0; i < 5; ++i)
                SceneLoader.Click("TapResourceGeneratorSlot.OnClickUpgrade_100");
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade");
            Assert.Equal("+50 per second", Label(Main + "/TickIncomeAmount"));

            // While paused, NextSecond crosses a whole clock second, yet no tick may pay.
            SceneLoader.Pause();
            BigInteger before = Player.Hearts;
            Player.NextSecond();
            Assert.Equal(before, Player.Hearts);
            // Resuming pays the time away as idle income, and ticks count from then on.
            SceneLoader.Resume();
            // The total is read after Resume, so the idle income Resume pays is not counted as the
            // tick.
            before = Player.Hearts;
            Player.NextSecond();
            Assert.Equal(50, Player.Hearts - before);
            Assert.Equal("+50", Label(Main + "/TickIncomeResource"));

            // Skill 3 raises the income by 500% while it runs.
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 2);
            // Raising 50 by 500% adds 250, giving 300 a second; TickIncomeResource shows what the
            // last tick paid.
            Assert.Equal("+300 per second", Label(Main + "/TickIncomeAmount"));
            before = Player.Hearts;
            Player.NextSecond();
            Assert.Equal(300, Player.Hearts - before);
            Assert.Equal("+300", Label(Main + "/TickIncomeResource"));
        }

        [Fact]
        public void TalkBubbleShowsTheFirstLineThenRandomLinesInTurn()
        {
            Player.StartNew(dataDir);
            SceneLoader.Frames(3);
            string line = Label(Main + "/yunaTalk/text");
            Assert.Equal(TableManager.Inst.GetFirstConversation(), line);
            List<string> lines = TableManager.Inst.GetRandomConversationList();
            // Each line shows for its fade-in and fade-out, 6 s each.
            for (int turn = 0; turn < 3; ++turn)
            {
                // 720 frames are 12 s at 60 frames a second; the 2 extra frames let the next line
                // be set.
                SceneLoader.Frames(12 * 60 + 2);
                string next = Label(Main + "/yunaTalk/text");
                Assert.Contains(next, lines);
                // Each turn must change the line, so the same line never shows twice in a row.
                Assert.NotEqual(line, next);
                line = next;
            }
        }

        [Fact]
        public void PauseSavesAndARestartLoadsTheSameGame()
        {
            NewPlayerInGame();
            Player.Tap();
            Player.Grant(4, 1);
            SceneLoader.Click("TapResourceGeneratorSlot.OnClickUpgrade_100");
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade");
            SceneLoader.Click("CostumeSlot.OnClickBuy");
            SceneLoader.Frames(60);
            Assert.Equal(1, UserManager.Inst.GetCostumeCount());
            // Levels lists generators and then skills: Yuna at 101 and room item 1 at 1, with only
            // the first skill owned, at level 1.
            Assert.StartsWith("101,1,0,", Levels(UserManager.Inst));
            Assert.EndsWith(" / 1,0,0,0,0,0", Levels(UserManager.Inst));

            string save = Path.Combine(UserBinary._dirPath, "1.bbb");
            // The first Pause writes the save with no backup yet. After Resume, the second Pause
            // keeps the earlier save as .bak before writing anew, so .bak matches the first bytes.
            SceneLoader.Pause();
            byte[] first = File.ReadAllBytes(save);
            Assert.False(File.Exists(save + ".bak"));
            SceneLoader.Resume();
            SceneLoader.Pause();
            Assert.Equal(first, File.ReadAllBytes(save + ".bak"));
            Assert.True(File.Exists(save));
            UserManager user = UserManager.Inst;
            // Hearts and income are kept apart from the other saved values because idle income may
            // change the hearts during Restart.
            BigInteger hearts = Player.Hearts, income = user.GetTickIncomeSum();
            object[] saved = { user.GetGemResource().Amount, user.GetTutorialQuestId(), user.GetCurrentUserCostumeId(), user.GetCostumeCount(), Levels(user) };
            Restart();
            user = UserManager.Inst;
            // Idle income for the moments between save and restart may come on top.
            Assert.InRange((double)(Player.Hearts - hearts), 0, (double)(income * 5));
            Assert.Equal(saved, new object[] { user.GetGemResource().Amount, user.GetTutorialQuestId(), user.GetCurrentUserCostumeId(), user.GetCostumeCount(), Levels(user) });
            // The slot labels show that the UI, not only UserManager, was rebuilt from the loaded
            // save.
            Assert.Equal("Lv.101", Label(Main + "/tapSkillFrame/tapResourceGeneratorSlot/Level"));
            Assert.Equal("Lv.1", Label(Main + "/generatorUIGrid/GeneratorSlot_2/Level"));
        }

        /// <summary>Generator levels (tap first), then active and passive skill levels.</summary>
        static string Levels(UserManager user)
        {
            // The tap generator comes first, then each passive one; an item not yet bought has no
            // UserResourceGenerator and counts as 0.
            IEnumerable<int> generators = new[] { user.GetTapResourceGeneratorData() }.Concat(user.GetPassiveResourceGeneratorDataList())
                .Select(g => g.UserResourceGenerator == null ? 0 : g.UserResourceGenerator.Level);
            TapSkillProcessor skills = user.GetTapSkillProcessor();
            // Active skills and then passive ones, 0 for each one not owned; the two lists are
            // joined with " / ".
            IEnumerable<int> skillLevels = skills.ActiveSkillDataList.Concat(skills.PassiveSkillDataList).Select(s => s.UserSkill == null ? 0 : s.UserSkill.Level);
            return string.Join(",", generators) + " / " + string.Join(",", skillLevels);
        }

        /// <summary>A player with the first room item (50 a second) who saved and left, back after the given time.</summary>
        BigInteger ComeBackAfter(TimeSpan away)
        {
            NewPlayerInGame();
            Player.Tap();
            Player.Grant(1);
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade");
            // Pause writes the current save. The next line loads it and writes it again with its
            // time shifted back by away, so the restart sees that much time gone.
            SceneLoader.Pause();
            // The save as if made that long ago, through the project's own save and load.
            UserBinary.Save(UserBinary.Load(), UserManager.Now - away);
            Restart();
            // Hearts are read before the idle income popup is answered, so the payout is measured
            // from here.
            return Player.Hearts;
        }

        /// <summary>Paid since hearts, besides what a tick or two of the 50 a second may have paid meanwhile.</summary>
        static void AssertPaid(int paid, BigInteger hearts)
        {
            // What was gained beyond paid must be 0 to 100, at most two ticks of 50; for example,
            // paid 60000 with 60050 gained passes.
            Assert.InRange((double)(Player.Hearts - hearts - paid), 0, 100);
        }

        [Fact]
        public void IdleIncomeAdPaysDoubleForAtMostTwoHours()
        {
            BigInteger hearts = ComeBackAfter(TimeSpan.FromHours(3));
            Assert.True(Player.IsOpen("IdleIncomeADPopup"));
            // Nothing idle is paid until the popup is answered.
            Assert.Equal(hearts, Player.Hearts);
            SceneLoader.Click("IdleIncomeADPopup.OnClickConfirm");
            SceneLoader.Frames(3);
            Assert.True(Player.IsOpen("IdleIncomeADCompletePopup"));
            Assert.Equal("Get 720.000A Hearts", Label("UI Root/Camera/IdleIncomeADCompletePopup(Clone)/IncomeMessage"));
            SceneLoader.Click("IdleIncomeADCompletePopup.Close");
            // Three hours away are capped at two, and the ad doubles them: 2 × 50 a second × 7200
            // s = 720000.
            AssertPaid(2 * 50 * 2 * 60 * 60, hearts);
        }

        [Fact]
        public void DecliningTheIdleIncomeAdPaysTheBase()
        {
            BigInteger hearts = ComeBackAfter(TimeSpan.FromMinutes(20));
            SceneLoader.Click("IdleIncomeADPopup.Close");
            // Closing the ad popup pays 20 minutes at 50 a second, 60000, with no doubling.
            AssertPaid(50 * 20 * 60, hearts);
            Assert.False(Player.IsOpen("IdleIncomeADCompletePopup"));
        }

        [Fact]
        public void EscapeSendsTheAppToTheBackground()
        {
            Player.Launch(dataDir);
            // The static flag is cleared so that only this Escape can set it.
            AndroidJavaObject.MovedTaskToBack = false;
            SceneLoader.Key("Escape");
            Assert.True(AndroidJavaObject.MovedTaskToBack);
        }

        [Fact]
        public void InstagramButtonOpensItsUrl()
        {
            Player.Launch(dataDir);
            TextWriter console = Console.Out;
            // Console output goes to a writer so the OpenURL line can be read; finally restores it
            // even if the click throws.
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                SceneLoader.Click(Main + ".OnClickInstagram");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("OpenURL: https://www.instagram.com/", output.ToString());
        }
    }
}
