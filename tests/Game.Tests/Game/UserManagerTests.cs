using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class UserManagerTests
{
    [Fact]
    public void TapTickAndUpgradePayAndCharge()
    {
        string persistentDataPath = Application.persistentDataPath;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "UserManagerTests", Guid.NewGuid().ToString("N"));
        try
        {
            // A new user, as the debug popup's New button makes one: no save where Init looks.
            UserBinary.DirPath = AndroidUtil.externalFilesPath;
            UserBinary.Clear();
            TableManager.Inst.Load();
            UserManager userManager = new UserManager();
            userManager.Init();
            User.UserResource heart = userManager.GetHeartResource();

            // A tap pays the tap generator's level 1 income: 10 hearts.
            UserManager.IncomeResult tap = userManager.CalcTab(UserManager.Now);
            Assert.Equal(10, tap.CurrentIncome);
            Assert.Equal(10, heart.Amount);
            for (int i = 1; i < 160; ++i)
            {
                userManager.CalcTab(UserManager.Now);
            }

            // Generator 2 costs 1600 for level 1, then pays 50 a second on each tick.
            DateTime start = UserManager.NowSecond;
            Assert.Equal(0, userManager.CalcTick(start).CurrentIncome);
            Compound.ResourceGeneratorData generator = userManager.GetPassiveResourceGeneratorDataList().First(g => g.ResourceGenerator.ResourceGeneratorId == 2);
            UserManager.UpgradeGeneratorResult upgrade = userManager.UpgradeGenerator(generator);
            Assert.Equal(1, upgrade.UserResourceGenerator.Level);
            Assert.Equal(0, heart.Amount);

            UserManager.IncomeResult tick = userManager.CalcTick(start.AddSeconds(3));
            Assert.Equal(150, tick.CurrentIncome);
            Assert.Equal(150, heart.Amount);
        }
        finally
        {
            Application.persistentDataPath = persistentDataPath;
        }
    }
}
