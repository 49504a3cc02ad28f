using System.Numerics;
using DefineStruct;
using Xunit;

namespace Game.Tests.Play
{
    [Collection("Engine")]
    public class SkillTests
    {
        /// <summary>A new player with hearts and gems from the debug popup (see Player.New), then Yuna levelled up 100 at a time.</summary>
        static void NewPlayer(int heartClicks, int gemClicks, int yunaHundreds = 0)
        {
            Player.New(heartClicks, gemClicks);
            for (int i = 0; i < yunaHundreds; ++i)
                SceneLoader.Click("TapResourceGeneratorSlot.OnClickUpgrade_100");
        }

        [Fact]
        public void ActiveSkillsUpgradeInGemsRunTheirEffectsAndCoolDown()
        {
            // Yuna Lv.501 has been granted skills 1, 2 and 3.
            NewPlayer(heartClicks: 8, gemClicks: 2, yunaHundreds: 5);
            UserManager um = UserManager.Inst;
            Assert.All(um.GetTapSkillProcessor().ActiveSkillDataList, s => Assert.Equal(1, s.UserSkill.Level));

            // The upgrade asks first, then pays 200 gems.
            SceneLoader.Click("ActiveTapSkillSlot.OnClickUpgrade", 0);
            SceneLoader.Click("LevelUpSkillPopup.OnClickConfirm");
            Assert.Equal(0, um.GetGemResource().Amount);
            Assert.Equal("Lv.02", Player.Label("activeTapSkillSlotList_1/Level"));
            // With no gems left the button is off: nothing opens.
            SceneLoader.Click("ActiveTapSkillSlot.OnClickUpgrade", 0);
            Assert.DoesNotContain(SceneLoader.OnScreen(), p => p.Key == "popup LevelUpSkillPopup");

            // Skill 2 pays 5000 taps at once; skill 3 makes a tap pay 600%.
            BigInteger tap = um.GetTabIncome(), before = Player.Hearts;
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 1);
            Assert.Equal(before + tap * 5000, Player.Hearts);
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 2);
            Assert.Equal(tap * 6, um.GetTabIncome());
            Assert.Contains((tap * 6).ToUIString(), Player.Label("/TabIncomeAmount"));

            // Skill 1 taps 10 times a second by itself.
            before = Player.Hearts;
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 0);
            Assert.Contains(Player.Label("activeTapSkillCooltimeSlotList_1/LeftActivationTime"), new[] { "06:00", "05:59" });
            SceneLoader.Wait(1.1);
            Assert.True(Player.Hearts - before >= tap * 6 * 10);

            // Skill 1 runs 6 minutes at Lv.2, skill 2 cools down for an hour, counted each tick.
            Assert.StartsWith("05:5", Player.Label("activeTapSkillCooltimeSlotList_1/LeftActivationTime"));
            Assert.StartsWith("59:5", Player.Label("activeTapSkillCooltimeSlotList_2/LeftCoolTime"));
        }

        [Fact]
        public void CooldownRechargeAdClearsSkillHistoriesAndStartsItsRecharge()
        {
            // Locked while no skill is owned: the click shows no ad.
            NewPlayer(heartClicks: 3, gemClicks: 5);
            SceneLoader.Click("ActiveTapSkillCooltimeRechargeSlot.OnClick");
            SceneLoader.Frames(10);
            Assert.Null(UserManager.Inst.GetAdRechargeSkillHistoryData().UserAdRechargeSkillHistory);

            // Yuna Lv.101 owns skill 1, which runs and cools down; passive skill 4 taps every 2 s.
            SceneLoader.Click("TapResourceGeneratorSlot.OnClickUpgrade_100");
            SceneLoader.Click("PassiveTapSkillSlot.OnClickPurchase", 0);
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 0);
            Compound.TapSkillData skill1 = UserManager.Inst.GetTapSkillProcessor().AutoPlay;
            Assert.NotNull(skill1.UserSkillActiveHistory);

            // Watched to the end, the ad clears the histories and the 15 minutes recharge starts.
            SceneLoader.Click("ActiveTapSkillCooltimeRechargeSlot.OnClick");
            SceneLoader.Frames(10);
            Assert.Null(skill1.UserSkillActiveHistory);
            User.UserAdRechargeSkillHistory recharge = UserManager.Inst.GetAdRechargeSkillHistoryData().UserAdRechargeSkillHistory;
            Assert.Equal(900, (recharge.ActivateReadyTime - recharge.ActivateStartTime).TotalSeconds);
            Assert.Contains(Player.Label("activeTapSkillCooltimeRechargeSlot/LeftCoolTime"), new[] { "15:00", "14:59" });

            // Skill 1 taps no more; skill 4 goes on (its 2 s cycle taps once or twice in 2.1 s).
            BigInteger before = Player.Hearts;
            SceneLoader.Wait(2.1);
            BigInteger tap = UserManager.Inst.GetTabIncome();
            Assert.Contains(Player.Hearts - before, new[] { tap, tap * 2 });
        }

        [Fact]
        public void PassiveSkillsBoughtWithGemsTapRaiseTapIncomeAndShortenCooldowns()
        {
            NewPlayer(heartClicks: 8, gemClicks: 20, yunaHundreds: 5);
            UserManager um = UserManager.Inst;
            TapSkillProcessor skills = um.GetTapSkillProcessor();

            // Skill 4, bought for 500 gems then upgraded for 500 more, taps by itself every 2 s.
            BigInteger tap = um.GetTabIncome();
            Assert.Equal("500", Player.Label("passiveTapSkillSlotList_1/PurchaseCost_1"));
            SceneLoader.Click("PassiveTapSkillSlot.OnClickPurchase", 0);
            Assert.Equal(1500, um.GetGemResource().Amount);
            Assert.Contains(SceneLoader.OnScreen(), p => p.Key == "popup GetSkillPopup");
            SceneLoader.Click("PassiveTapSkillSlot.OnClickUpgrade", 0);
            SceneLoader.Click("LevelUpSkillPopup.OnClickConfirm");
            Assert.Equal(1000, um.GetGemResource().Amount);
            Assert.Equal("Lv.02", Player.Label("passiveTapSkillSlotList_1/Level"));
            // One tap in 2 s: the upgrade's cycle has replaced the first one.
            BigInteger before = Player.Hearts;
            SceneLoader.Wait(2.1);
            Assert.Equal(before + tap, Player.Hearts);

            // Skill 5 raises a tap's income by 10%.
            SceneLoader.Click("PassiveTapSkillSlot.OnClickPurchase", 1);
            Assert.Equal(tap * 110 / 100, um.GetTabIncome());

            // Skill 6 takes 5% off the next cooldown: skill 2's hour becomes 57 minutes.
            SceneLoader.Click("PassiveTapSkillSlot.OnClickPurchase", 2);
            SceneLoader.Click("ActiveTapSkillCooltimeSlot.OnClick", 1);
            User.UserTapSkillActiveHistory history = skills.TapCountBoost.UserSkillActiveHistory;
            Assert.Equal(3420, (history.ActivateReadyTime - history.ActivateStartTime).TotalSeconds);
            Assert.Equal(0, um.GetGemResource().Amount);
        }
    }
}
