/*
 * Plays the tutorial quests in order and checks the quest id, the open popups and the status
 * notices after each step. A popup opened by a completed quest holds back the next quest's popup
 * and the notices until it is closed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests.Play
{
    [Collection("Engine")]
    public class TutorialTests
    {
        /// <summary>The open popups, each as its type and its first label's text.</summary>
        static List<string> Popups()
        {
            List<KeyValuePair<string, string>> screen = SceneLoader.OnScreen();
            // Each popup key's value is its object path. The first label under that path gives the
            // popup's text, and First throws if a popup has no label.
            return screen.Where(p => p.Key.StartsWith("popup ")).Select(p => p.Key.Substring(6) + ": "
                + screen.First(l => l.Key.StartsWith(p.Value + "/")).Value).ToList();
        }

        static List<string> Notices()
        {
            // Status notices are the label texts whose path contains StatusNotiSlot, kept in
            // screen order.
            return SceneLoader.OnScreen().Where(p => p.Key.Contains("StatusNotiSlot")).Select(p => p.Value).ToList();
        }

        [Fact]
        public void CompletedQuestsAdvanceAndShowTheirPopupsOneAfterAnotherThenTheirNotices()
        {
            Player.New();
            Assert.Equal(1, UserManager.Inst.GetTutorialQuestId());
            // Player.New's single tap has paid 10 of the 100 hearts.
            Assert.Equal(new[] { "Collect Hearts by tapping Yuna (10/100)" }, Notices());

            // 100 hearts complete quest 1: its popup first, its notices once it closes.
            for (int i = 0; i < 9; ++i)
                Player.Tap();
            // Nine more taps bring 10 to 100; the quest id moves to 2 at once, while the notices
            // stay hidden behind the popup.
            Assert.Equal(2, UserManager.Inst.GetTutorialQuestId());
            Assert.Equal(new[] { "CommonPopupOne: Well done! Spend Hearts to level up Yuna." }, Popups());
            Assert.Empty(Notices());
            SceneLoader.Click("CommonPopupOne.Close");
            Assert.Equal(new[] { "Quest complete: Collect Hearts by tapping Yuna", "Level up Yuna (1/5)" }, Notices());

            // Yuna Lv.11 and Lv.31 complete quests 2 and 3: their popups open one at a time.
            Player.Grant(2);
            for (int i = 0; i < 3; ++i)
                SceneLoader.Click("TapResourceGeneratorSlot.OnClickUpgrade_10");
            // Three x10 upgrades take Yuna from 1 to 31, passing 11 and 31, so quests 2 and 3 both
            // complete and the id lands on 4.
            Assert.Equal(4, UserManager.Inst.GetTutorialQuestId());
            Assert.Equal(new[] { "CommonPopupOne: Yuna earns more Hearts per tap with every level." }, Popups());
            SceneLoader.Click("CommonPopupOne.Close");
            // The second quest's popup opens only once the first closes.
            Assert.Equal(new[] { "CommonPopupOne: Yuna's double income bonus is ready!" }, Popups());
            Assert.Contains("Double Yuna's tap income (0/1)", Notices());
            SceneLoader.Click("CommonPopupOne.Close");
            Assert.Empty(Popups());

            // The double bonus completes quest 4 (a guide popup) and, with the hearts, quest 5.
            SceneLoader.Click("TapResourceGeneratorSlot.OnClickDoubleBonus");
            // The double bonus and the granted hearts together complete quests 4 and 5, so the id
            // jumps to 6.
            Assert.Equal(6, UserManager.Inst.GetTutorialQuestId());
            Assert.Equal(new[] { "DoubleBonusGuidePopup: Tap income doubled!" }, Popups());
            SceneLoader.Click("DoubleBonusGuidePopup.Close");
            Assert.Equal(new[] { "CommonPopupOne: Now decorate Yuna's room!" }, Popups());
        }
    }
}
