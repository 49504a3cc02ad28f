/*
 * Plays the main scene through clicks and frame steps and checks costumes, the ad shop,
 * achievements and status notices against both on-screen labels and UserManager state. NewPlayer
 * grants hearts and buys room items, which unlock the matching costume slots; BuyCostume adds the
 * frames a buy's fade needs. Labels and Notices read text from SceneLoader.OnScreen by path
 * substring, so their order is the order the scene lists it. Amounts appear in the game's short
 * form, where "50.000A" is the 50000 hearts one buy costs.
 */
using System.Linq;
using System.Numerics;
using GoogleMobileAds.Api;
using Xunit;

namespace Game.Tests.Play
{
    /// <summary>
    /// Costumes (buy, inventory, equip), the ad shop and the status notices, played in the main
    /// scene from the example start.
    /// </summary>
    [Collection("Engine")]
    public class CostumeShopTests
    {
        const string Main = Player.Main;
        /// <summary>
        /// Children of the first costume slot in the main grid.
        /// </summary>
        const string Costume1 = Main + "/costumeUIGrid/CostumeSlot_1/";
        /// <summary>
        /// Body parts sit under this prefix followed by the part's prefab name.
        /// </summary>
        const string Model = Main + "/yunaRoot/Yuna_Spine_";

        /// <summary>A new player with hearts from the debug popup (see Player.New), then the first room items bought.</summary>
        static void NewPlayer(int heartClicks, int roomItems)
        {
            Player.New(heartClicks);
            // Upgrades the i-th generator slot once, i.e. buys the i-th room item.
            for (int i = 0; i < roomItems; ++i)
                SceneLoader.Click("GeneratorSlot.OnClickUpgrade", i);
        }

        /// <summary>Buys from the i-th costume slot and lets the fade run out, as a player waits for it.</summary>
        static void BuyCostume(int i)
        {
            SceneLoader.Click("CostumeSlot.OnClickBuy", i);
            SceneLoader.Frames(60);
        }

        static string[] Labels(string pathPart)
        {
            // Yields texts only, in OnScreen's order, for every path containing pathPart.
            return SceneLoader.OnScreen().Where(p => p.Key.Contains(pathPart)).Select(p => p.Value).ToArray();
        }

        static string[] Notices()
        {
            return Labels("/StatusNotiSlot(Clone)/Message");
        }

        [Fact]
        public void BuyingACostumePaysGrantsAndWearsOneOfItsCollection()
        {
            NewPlayer(2, 0);
            // Its room item not owned: the buy button is hidden, the requirement lock shown.
            Assert.False(Player.Shown(Costume1 + "upgrade"));
            Assert.True(Player.Shown(Costume1 + "RequirementLocked"));
            SceneLoader.Click("GeneratorSlot.OnClickUpgrade");
            Assert.True(Player.Shown(Costume1 + "upgrade"));
            Assert.Equal("50.000A", Player.Label("CostumeSlot_1/UpgradeCost_1"));
            Assert.Equal("+50 per second", Player.Label(Main + "/TickIncomeAmount"));
            Assert.True(Player.Shown(Model + "shirts(Clone)"));

            Player.NextSecond();
            BigInteger before = Player.Hearts;
            SceneLoader.Click("CostumeSlot.OnClickBuy");
            // The cost label "50.000A" is exactly what the buy takes: 50000 hearts.
            Assert.Equal(before - 50000, Player.Hearts);
            // 30 frames let the worn model and the labels update before they are read.
            SceneLoader.Frames(30);

            Table.CostumeItem worn = UserManager.Inst.GetCurrentCostumeItem();
            Assert.Equal(1, worn.CostumeCollectionId);
            Assert.True(Player.Shown(Model + "free_T(Clone)"));
            Assert.False(Player.Shown(Model + "shirts(Clone)"));
            // Each costume owned doubles the income.
            Assert.Equal("+100 per second", Player.Label(Main + "/TickIncomeAmount"));
            Assert.Equal("1/15", Player.Label(Main + "/CostumeInventoryCount"));
            // With one costume owned the same slot now asks 125000.
            Assert.Equal("125.000A", Player.Label("CostumeSlot_1/UpgradeCost_1"));
            Assert.True(Player.IsOpen("GetCostumePopup"));
            // Purchase notice first, then the acquired one.
            Assert.Equal(new[] { "New costume purchased!", worn.Name + " acquired!" }, Notices());
        }

        [Fact]
        public void AFullInventoryHidesTheBuyButton()
        {
            NewPlayer(6, 1);
            for (int i = 0; i < 15; ++i)
                BuyCostume(0);
            // Fifteen buys fill the inventory, so the cap lock replaces the buy button and the
            // requirement lock stays hidden.
            Assert.Equal(15, UserManager.Inst.GetCostumeCount());
            Assert.Equal("15/15", Player.Label(Main + "/CostumeInventoryCount"));
            Assert.False(Player.Shown(Costume1 + "upgrade"));
            Assert.True(Player.Shown(Costume1 + "InvenCapLocked"));
            Assert.False(Player.Shown(Costume1 + "RequirementLocked"));
        }

        [Fact]
        public void ASecondBuyDuringTheFadeLeavesNoOverlayBehind()
        {
            NewPlayer(6, 1);
            SceneLoader.Click("CostumeSlot.OnClickBuy");
            // Two clicks before any frame runs: the second starts while the first fade is under
            // way, and after 240 frames both buys count and no fade overlay remains.
            SceneLoader.Click("CostumeSlot.OnClickBuy");
            SceneLoader.Frames(240);
            Assert.Equal(2, UserManager.Inst.GetCostumeCount());
            Assert.False(Player.Shown("FadeInOut(Clone)"));
        }

        [Fact]
        public void TheInventoryShowsCountsAndEquipsAnOwnedCostume()
        {
            NewPlayer(2, 2);
            BuyCostume(0);
            BuyCostume(1);
            Assert.True(Player.Shown(Model + "school_typeA(Clone)"));
            // The index of the first owned item when sorted by collection then item id; the click
            // below expects inventory slots in that order.
            int owned = UserManager.Inst.GetCostumeItemInventoryDataList().OrderBy(d => d.CostumeItem.CostumeCollectionId)
                .ThenBy(d => d.CostumeItem.CostumeItemId).ToList().FindIndex(d => d.UserCostumeItem != null);

            SceneLoader.Click(Main + ".OnClickCostumeManagement");
            SceneLoader.Frames(15);
            Assert.Equal("2/20", Player.Label("CostumeManagementPopup(Clone)/inventoryCapacity"));
            Assert.Equal("2/50", Player.Label("CostumeManagementPopup(Clone)/collectionCount"));
            // 2 of 50 collected gives 2 / 50 = 4 percent, shown as "4.0".
            Assert.Equal("4.0", Player.Label("CostumeManagementPopup(Clone)/collectionPercent"));
            SceneLoader.Click("CostumeInventorySlot.OnClick", owned);
            Assert.True(Player.IsOpen("EquipCostumePopup"));
            // Confirming wears the first collection's costume again, swapping the model from
            // school_typeA back to free_T.
            SceneLoader.Click("EquipCostumePopup.OnClickConfirm");
            Assert.True(Player.Shown(Model + "free_T(Clone)"));
            Assert.False(Player.Shown(Model + "school_typeA(Clone)"));
            Assert.Equal(1, UserManager.Inst.GetCurrentCostumeItem().CostumeCollectionId);

            SceneLoader.Click("CostumeManagementPopup.OnUIEventClosePopup");
            SceneLoader.Frames(20);
            Assert.False(Player.IsOpen("CostumeManagementPopup"));
        }
        [Fact]
        public void TheShopPaysAfterTheAdAndCountsItsCooldownDown()
        {
            NewPlayer(2, 1);
            Player.NextSecond();
            BigInteger hearts = Player.Hearts;
            SceneLoader.Click("ShopSlot.OnClickBuy", 0);
            // Five frames let the ad finish and pay out.
            SceneLoader.Frames(5);
            // Item 1: 35 seconds of the passive income (50 a second).
            Assert.Equal(hearts + 35 * 50, Player.Hearts);
            SceneLoader.Click("ShopSlot.OnClickBuy", 1);
            SceneLoader.Frames(5);
            Assert.Equal(10, (int)UserManager.Inst.GetGemResource().Amount);
            // The hearts notice is the 35 × 50 = 1750 paid above.
            Assert.Contains("+1.750A Hearts", Notices());
            Assert.Contains("+10 Gems", Notices());
            // 15 minutes, less a second where the clock's second turned since the buy.
            string cooltime = Player.Label("ShopSlot(Clone)/Cooltime");
            Assert.Contains(cooltime, new[] { "15:00", "14:59" });
            // The second slot's cooldown is shown under its own label.
            Assert.Contains(Player.Label("ShopSlot(Clone)/Cooltime #2"), new[] { "15:00", "14:59" });
            // While cooling down, the slot's buy button is hidden.
            Assert.False(Player.Shown(Main + "/shopUIGrid/ShopSlot(Clone)/buyButton"));

            Player.NextSecond();
            Assert.NotEqual(cooltime, Player.Label("ShopSlot(Clone)/Cooltime"));
            // One second later the label has moved on but still reads 14:5x.
            Assert.StartsWith("14:5", Player.Label("ShopSlot(Clone)/Cooltime"));
            Assert.Equal("10", Player.Label(Main + "/GemResource"));
        }

        [Fact]
        public void AFailedAdLoadPaysNothingAndTheNextAdStillShows()
        {
            NewPlayer(2, 1);
            // Makes the next ad load fail with this message, so the click pays no gems and starts
            // no cooldown.
            RewardedAd.FailNextLoad = "No fill";
            SceneLoader.Click("ShopSlot.OnClickBuy", 1);
            SceneLoader.Frames(5);
            Assert.Equal(0, (int)UserManager.Inst.GetGemResource().Amount);
            Assert.Equal("", Player.Label("ShopSlot(Clone)/Cooltime #2"));

            SceneLoader.Click("ShopSlot.OnClickBuy", 1);
            SceneLoader.Frames(5);
            Assert.Equal(10, (int)UserManager.Inst.GetGemResource().Amount);
            // The second try loads and pays; the cooldown label reads 14:xx or 15:xx.
            Assert.Matches("^1[45]:[0-5][0-9]$", Player.Label("ShopSlot(Clone)/Cooltime #2"));
        }
        [Fact]
        public void AMetAchievementPaysItsMultiplierAndTheBadgeFollows()
        {
            // 10.070G hearts: the first step of the hearts chain (1.000G) is met.
            NewPlayer(7, 1);
            // The badge shows before the popup is opened because a step is already met.
            Assert.True(Player.Shown(Main + "/achievementNotiRoot"));
            SceneLoader.Click(Main + ".OnClickAchievement");
            SceneLoader.Frames(15);
            // Progress for Yuna's level, the hearts chain and a third chain, in slot order.
            Assert.Equal(new[] { "1/250", "10.070G/1.000G", "1/3000" }, Labels("AchievementSlot(Clone)/ProgressLabel"));

            // Yuna Lv.250 is not reached: its reward stays locked.
            SceneLoader.Click("AchievementSlot.OnClickReward", 0);
            Assert.Equal("+50 per second", Player.Label(Main + "/TickIncomeAmount"));
            SceneLoader.Click("AchievementSlot.OnClickReward", 1);
            // Claiming the hearts step triples the income, 50 to 150 a second, and sets 30 a tap;
            // the slot moves to tier II and, with nothing else met, the badge hides.
            Assert.Equal("+150 per second", Player.Label(Main + "/TickIncomeAmount"));
            Assert.Equal("+30 per tap", Player.Label(Main + "/TabIncomeAmount"));
            Assert.Equal("Heart Collector(II)", Player.Label("AchievementSlot(Clone)/Name #2"));
            Assert.False(Player.Shown(Main + "/achievementNotiRoot"));

            SceneLoader.Click("AchievementPopup.OnUIEventClosePopup");
            SceneLoader.Frames(20);
            Assert.False(Player.IsOpen("AchievementPopup"));
            Assert.Equal(new[] { "Total income x3!" }, Notices());
        }

        [Fact]
        public void TheBadgeFollowsTheNextStageAfterAClaim()
        {
            // 10^79 hearts: the first three steps of the hearts chain are met; the first is claimed.
            NewPlayer(26, 0);
            UserManager user = UserManager.Inst;
            // Index 1 is claimed once before the processor reads the state and once after; the
            // third step is still met, so ApplyCondition must keep the badge on.
            user.GetRewardAchievement(user.GetAchievementDataList()[1]);
            AchievementNotiProcessor noti = new AchievementNotiProcessor();
            noti.Initialize(user);

            user.GetRewardAchievement(user.GetAchievementDataList()[1]);
            noti.ApplyCondition(user);
            Assert.True(noti.GetNotiState());
        }

        [Fact]
        public void NoticesKeepToTheFrameAndExpireOnTimeOrOnTheirCondition()
        {
            Player.New();
            // The opening tutorial notice expires on its condition once hearts are granted, not on
            // time.
            Assert.Equal(new[] { "Collect Hearts by tapping Yuna (10/100)" }, Notices());
            Player.Grant(2);
            Assert.Empty(Notices());

            SceneLoader.Click("GeneratorSlot.OnClickUpgrade");
            for (int i = 0; i < 4; ++i)
                BuyCostume(0);
            string[] shown = Notices();
            // Seven notices are on screen, three of them purchase notices, after four buys.
            Assert.Equal(7, shown.Length);
            Assert.Equal(3, shown.Count(n => n == "New costume purchased!"));

            // Plain notices stay eight seconds: the clock moves nine on.
            UnbiasedTime.Instance.timeOffset = -9;
            try
            {
                SceneLoader.Frames(2);
                Assert.Empty(Notices());
            }
            finally
            {
                // The offset is reset in finally so later tests read the real clock.
                UnbiasedTime.Instance.timeOffset = 0;
            }
        }
    }
}
