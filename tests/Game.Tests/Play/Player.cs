using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;

namespace Game.Tests.Play
{
    /// <summary>The steps of a player in the main scene, shared by the tests here.</summary>
    internal static class Player
    {
        internal const string Main = "YunaRoomSkillSceneConfig";

        /// <summary>Sets up the data folder and loads the main scene.</summary>
        internal static void Launch(string dataDir)
        {
            SceneLoader.Setup(dataDir);
            SceneLoader.Load(Main);
        }

        /// <summary>Starts the main scene, then the debug popup's New clears the save and reloads it.</summary>
        internal static void StartNew(string dataDir)
        {
            Launch(dataDir);
            SceneLoader.Click(Main + ".OnClickDebugPopup");
            SceneLoader.Click("DebugPopup.OnClickNew");
        }

        /// <summary>
        /// A new player (the debug popup's New, in a new temp folder unless given) past the intro,
        /// with the tutorial popup closed, or every open popup if closeAll.
        /// </summary>
        internal static void PastIntro(string dataDir = null, bool closeAll = false)
        {
            StartNew(dataDir ?? Path.Combine(Path.GetTempPath(), "Player", Guid.NewGuid().ToString("N")));
            SceneLoader.Frames(5);
            if (closeAll)
                CloseAll();
            else
                SceneLoader.Click("CommonPopupOne.Close");
        }

        /// <summary>
        /// A new player past the intro with one tap, then the debug popup's +1000x hearts and
        /// +100 gems, and a tap that refreshes the screen.
        /// </summary>
        internal static void New(int heartClicks = 0, int gemClicks = 0, bool closeAll = false, string dataDir = null)
        {
            PastIntro(dataDir, closeAll);
            Tap();
            if (heartClicks + gemClicks != 0)
                Grant(heartClicks, gemClicks);
        }

        /// <summary>The debug popup's +1000x hearts and +100 gems, closed, and a tap that refreshes the screen.</summary>
        internal static void Grant(int heartClicks, int gemClicks = 0)
        {
            SceneLoader.Click(Main + ".OnClickDebugPopup");
            for (int i = 0; i < heartClicks; ++i)
                SceneLoader.Click("DebugPopup.OnClickHeart1000");
            for (int i = 0; i < gemClicks; ++i)
                SceneLoader.Click("DebugPopup.OnClickGem100");
            SceneLoader.Click("DebugPopup.Close");
            Tap();
        }

        internal static void Tap(string scene = Main)
        {
            SceneLoader.Click(scene + ".OnPressStartBattleTab");
            SceneLoader.Click(scene + ".OnPressFinishBattleTab");
        }

        /// <summary>Closes the open popups one by one (queued ones open in turn); what each was.</summary>
        internal static List<string> CloseAll()
        {
            List<string> closed = new List<string>();
            for (string popup; (popup = SceneLoader.OnScreen().Select(p => p.Key).FirstOrDefault(k => k.StartsWith("popup "))) != null;)
            {
                string name = popup.Substring(6).Split(' ')[0];
                closed.Add(name == "GetSkillPopup" ? "skill " + Label("GetSkillPopup(Clone)/skillName") : name);
                SceneLoader.Click(name + ".Close");
            }
            return closed;
        }

        /// <summary>Runs frames until the machine clock enters the next second, then the frame that ticks.</summary>
        internal static void NextSecond()
        {
            DateTime second = UserManager.NowSecond;
            while (UserManager.NowSecond == second)
                SceneLoader.Wait(0.02);
            SceneLoader.Frames(1);
        }

        /// <summary>The text of the first label on screen whose path ends so; fails if there is none.</summary>
        internal static string Label(string pathEnd)
        {
            return SceneLoader.OnScreen().First(p => p.Key.EndsWith(pathEnd)).Value;
        }

        internal static bool IsOpen(string popup)
        {
            return SceneLoader.OnScreen().Any(p => p.Key == "popup " + popup);
        }

        internal static bool Shown(string path)
        {
            return GameObject.Find(path) != null;
        }

        internal static BigInteger Hearts
        {
            get { return UserManager.Inst.GetHeartResource().Amount; }
        }
    }
}
