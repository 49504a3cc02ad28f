/*
 * Covers the game state manager's save and restart cycle, the change tracker and the serializable
 * dictionary. SavedProgress derives from PersistentState and SessionState from GameState, and the
 * tests expect only the persistent kind to survive a restart. InFreshPrefs points the prefs file
 * at a temp folder and restarts the manager on the way in and again on the way out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bramero.Foundation;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    public class SavedProgress : PersistentState
    {
        public int Level;
    }

    public class SessionState : GameState
    {
        public int Taps;
    }

    [Collection("Engine")]
    public class StateTests
    {
        /// <summary>Runs the body with PlayerPrefs in a fresh folder and a fresh state manager.</summary>
        static void InFreshPrefs(System.Action body)
        {
            string before = Application.persistentDataPath;
            using (var dir = new TempDir())
            {
                // PlayerPrefs.json is written under this path, so each run gets its own file.
                Application.persistentDataPath = dir.Path;
                try
                {
                    // Restarts before the body so the manager reads and writes in the temp folder.
                    GameStateManager.Restart();
                    body();
                }
                finally
                {
                    Application.persistentDataPath = before;
                    // Restarts again after restoring the path so the next manager does not keep
                    // the temp folder.
                    GameStateManager.Restart();
                }
            }
        }

        [Fact]
        public void GameStateManager_saves_persistent_states_only()
        {
            InFreshPrefs(() =>
            {
                var manager = GameStateManager.Instance;
                manager.GetState<SavedProgress>().Level = 5;
                manager.GetState<SessionState>().Taps = 3;
                // Close writes the prefs file.
                manager.Close();
                Assert.True(File.Exists(Application.persistentDataPath + "/PlayerPrefs.json"));

                GameStateManager.Restart();
                manager = GameStateManager.Instance;
                Assert.Equal(5, manager.GetState<SavedProgress>().Level);
                // GameState values are not saved, so Taps starts again at 0.
                Assert.Equal(0, manager.GetState<SessionState>().Taps);
            });
        }

        [Fact]
        public void Clearing_the_last_persistent_state_is_saved()
        {
            InFreshPrefs(() =>
            {
                GameStateManager.Instance.GetState<SavedProgress>().Level = 7;
                GameStateManager.Instance.Save();
                GameStateManager.Instance.ClearState<SavedProgress>();
                // This save writes the cleared state, so the restart finds Level at 0.
                GameStateManager.Instance.Save();
                GameStateManager.Restart();
                Assert.Equal(0, GameStateManager.Instance.GetState<SavedProgress>().Level);
            });
        }

        [Fact]
        public void ChangeTracker_reports_each_change_to_subscribers()
        {
            int hp = 10;
            var seen = new List<string>();
            var tracker = new ChangeTracker<int>();
            // The variable reads and writes hp through the two lambdas.
            var variable = new RefWritableVariable<int>(() => hp, v => hp = v);
            tracker.AddTarget(new ObserveTarget<int>("hp", variable));
            OnPropertyChangedCallback<int> callback = (key, prev, now) => seen.Add(key + ":" + prev + "->" + now);
            tracker.AddSubscriber(callback, "hp");

            // The tracker starts from 0, so the first update reports 0 to 10. The second update
            // sees no change and reports nothing.
            tracker.UpdateAll();
            tracker.UpdateAll();
            variable.SetValue(7);
            // Checks only the named property, which reports 10 to 7.
            tracker.UpdateProperty("hp");
            tracker.RemoveSubscriber(callback);
            // This change comes after the subscriber was removed, so nothing more is recorded.
            hp = 1;
            tracker.UpdateAll();
            Assert.Equal(new[] { "hp:0->10", "hp:10->7" }, seen);
        }

        [Fact]
        public void SerializableDictionary_works_as_a_typed_dictionary()
        {
            var d = new SerializableDictionary<int, string>();
            d.Add(1, "a");
            d[2] = "b";
            Assert.True(d.ContainsKey(2));
            Assert.True(d.TryGetValue(1, out string a) && a == "a");
            Assert.False(d.TryGetValue(3, out a));
            // Keys and values come back in the order they were added.
            Assert.Equal(new[] { 1, 2 }, d.Keys);
            Assert.Equal(new[] { "a", "b" }, d.Values);
            Assert.Equal(3, d.Sum(kv => kv.Key));
            Assert.True(d.Remove(1));

            // CopyFrom replaces the contents: key 2 is gone and only key 9 is left.
            d.CopyFrom(new Dictionary<int, string> { { 9, "z" } });
            Assert.Equal("z", d[9]);
            Assert.Equal(1, d.Count);
        }
    }
}
