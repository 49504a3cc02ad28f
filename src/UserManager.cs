/*
 * Keeps the player's save data in one shared instance and turns game actions into changes to it.
 * Init loads or receives that data and caches the passive income per second and the heart and gem
 * resource records. It must run before almost any other member, because nearly all of them read
 * userField. Taps, ticks, purchases, upgrades and rewards build a GameAsset and pass it to
 * ApplyGameAsset, the single place that changes resources, generators, skills and costumes.
 * ApplyGameAsset also keeps tickIncomeSum current and fires generator upgrade triggers. Each call
 * returns an ApplyGameAssetResult that callers merge so the UI can see the heart and gem changes
 * and which multipliers changed.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Linq;
using UnityEngine;

public class UserManager
{
    /// <summary>
    /// The instance is created on first access to Inst, but it has no data until Init is called.
    /// </summary>
    private static UserManager _inst = null;
    public static UserManager Inst
    {
        get
        {
            if(_inst == null)
            {
                _inst = new UserManager();
            }
            return _inst;
        }
    }
    /// <summary>
    /// These ids match UserResource.ResourceId and are also the Key of ADD_RESOURCE assets, so
    /// ApplyGameAsset can report heart and gem changes apart from other resources.
    /// </summary>
    public static int HeartResourceId = 1;
    public static int GemResourceId = 2;

    /// <summary>
    /// Id of the generator that tapping levels up. ApplyGameAsset compares against it to call the
    /// tap skill processor and log level-ups.
    /// </summary>
    public static int TabResourceGeneratorId = 1;

    /// <summary>
    /// Cached sum of GetIncome over all passive generators, per second. Init and costume or
    /// total-multiplier changes rebuild it in full. Generator level changes update it in steps, so
    /// it must always match what RecalcTickIncomeSum would produce.
    /// </summary>
    private BigInteger tickIncomeSum = 0;

    private UserField userField;
    private User.UserResource heartResource;
    private User.UserResource gemResource;
    private TapSkillProcessor tapSkillProcessor;
    /// <summary>
    /// True while the game is paused. CalcTick then credits nothing, and OnSetPause moves
    /// lastTickSecond forward when play resumes.
    /// </summary>
    private bool isHibernation = false;
    /// <summary>
    /// Whole-second time of the last credited tick. CalcTick pays income for the gap since this
    /// value and then moves it forward.
    /// </summary>
    private DateTime lastTickSecond;


    /// <summary>
    /// UTC time shifted back by UnbiasedTime's offset in seconds. All game timestamps in this class
    /// come from here, or from callers that pass it in.
    /// </summary>
    public static DateTime Now => DateTime.UtcNow.AddSeconds(-1.0f * UnbiasedTime.Instance.timeOffset);

    /// <summary>
    /// Now with the fractions of a second removed, so tick deltas come out as whole seconds. The
    /// new DateTime has Kind Unspecified.
    /// </summary>
    public static DateTime NowSecond
    {
        get
        {
            var current = Now;
            return new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, current.Second);
        }
    }

    /// <summary>
    /// Result of Init: the idle income earned while the game was closed, and whether the ad popup
    /// for it should be shown. Init does not credit that income; ApplyIdleIncome does.
    /// </summary>
    public class InitialzeResult
    {
        public BigInteger IdleIncome;
        public bool NeedIdleIncomeAdPopup;
    }

    /// <summary>
    /// Loads the save, or uses the given UserField, and builds the cached state in a required
    /// order. The income sum needs the generator list. The result needs the income sum. The tap
    /// skill processor is created after the heart and gem records are cached.
    /// </summary>
    public InitialzeResult Init(UserField uf = null)
    {
        // The directory must be set before UserBinary.Load runs below.
        UserBinary.DirPath = AndroidUtil.externalFilesPath;
        // Called before any timestamp in Init is read through Now.
        UnbiasedTime.Instance.Now();

        // A non-null uf replaces loading from disk entirely.
        userField = uf == null ? UserBinary.Load() : uf;

        RecalcTickIncomeSum();

        // Starts the tick clock at Init, so the first CalcTick only pays for time since Init. Time
        // spent offline is paid through InitialzeResult instead.
        lastTickSecond = NowSecond;

        // Null if the save has no record for that id. Later heart code uses heartResource
        // directly.
        heartResource = userField.userResourceList.FirstOrDefault(r => r.ResourceId == HeartResourceId);
        gemResource = userField.userResourceList.FirstOrDefault(r => r.ResourceId == GemResourceId);

        tapSkillProcessor = new TapSkillProcessor();
        // Init receives this manager, so the processor can call back into it.
        tapSkillProcessor.Init(this);

        // Uses the current time against the saved date to compute idle income.
        return CreateInitResult(Now);
    }

    /// <summary>
    /// userField is only set by Init, so this is false until Init has run.
    /// </summary>
    public bool IsInitialized()
    {
        return userField != null;
    }

    /// <summary>
    /// Combines a generator's table row with the player's record, which is null if the generator is
    /// not owned. It also attaches delegates back into this manager. The income multiplier is
    /// chosen by generator type, so tap generators also get tap-only achievement multipliers.
    /// </summary>
    Compound.ResourceGeneratorData CreateResourceGeneratorData(int resourceGeneratorId)
    {
        var tableGenerator = TableManager.Inst.GetGenerator(resourceGeneratorId);

        Func<BigInteger> getIncomeMultiplier;

        if (tableGenerator.Type == DefineStruct.GeneratorType.TAP)
        {
            getIncomeMultiplier = GetTapIncomeMultiplier;
        }
        else
        {
            getIncomeMultiplier = GetPassiveIncomeMultiplier;
        }

        // GetCostumeDoubleIncomeLevel is bound to GetCostumeCount. The number of owned costumes
        // therefore feeds generator income, which is why ADD_COSTUME rebuilds tickIncomeSum.
        return new Compound.ResourceGeneratorData()
        {
            ResourceGenerator = tableGenerator,
            UserResourceGenerator = userField.userResourceGeneratorList.FirstOrDefault(u => u.ResourceGeneratorId == resourceGeneratorId),
            GetCostumeDoubleIncomeLevel = GetCostumeCount,
            GetIncomeMultiplier = getIncomeMultiplier
        };
    }

    /// <summary>
    /// Returns data for the generator id in TabResourceGeneratorId, whether or not the player owns
    /// it yet.
    /// </summary>
    public Compound.ResourceGeneratorData GetTapResourceGeneratorData()
    {
        return CreateResourceGeneratorData(TabResourceGeneratorId);
    }

    /// <summary>
    /// Returns one entry per passive generator in the table, including generators the player
    /// doesn't own, whose UserResourceGenerator is null.
    /// </summary>
    public List<Compound.ResourceGeneratorData> GetPassiveResourceGeneratorDataList()
    {
        return TableManager.Inst.GetPassiveResourceGeneratorList()
            .ConvertAll(t => CreateResourceGeneratorData(t.ResourceGeneratorId));
    }

    /// <summary>
    /// The delegates are method groups on this instance. Each call reads live state, so the
    /// returned data stays current as costumes or generators change.
    /// </summary>
    public List<Compound.CostumeItemShopData> GetCostumeItemShopDataList()
    {
        return TableManager.Inst.GetCostumeItemShopList()
                .ConvertAll(t => new Compound.CostumeItemShopData()
                    {
                        CostumeItemShop = t,
                        GetCostumeCount = GetCostumeCount,
                        ExistResourceGenerator = ExistResourceGenerator,
                        GetResourceGeneratorName = TableManager.Inst.GetResourceGeneratorName,
                        GetCost = GetCostumeCost,
                        GetCostumeSeriesCount = GetCostumeSeriesCount
                    }
                );
    }

    /// <summary>
    /// Returns the table item of the equipped costume. A costume that is equipped but missing from
    /// the table gives null.
    /// </summary>
    public Table.CostumeItem GetCurrentCostumeItem()
    {
        var userCostume = userField.userCostumeItemList.FirstOrDefault(i => i.UserCostumeItemId == userField.currentUserCostumeId);
        if (userCostume != null)
        {
            return TableManager.Inst.GetCostumeItmeList().FirstOrDefault(c => c.CostumeItemId == userCostume.CostumeItemId);
        }
        else
        {
            // When currentUserCostumeId matches no owned costume, which includes a fresh save, a
            // built-in default with id 0 is returned.
            return new Table.CostumeItem()
            {
                CostumeItemId = 0,
                PrefabPath = "Prefabs/Character/Yuna_Spine/Yuna_Spine_shirts"
            };
        }
    }

    /// <summary>
    /// Builds a flat inventory view. An unowned table item appears once with a null
    /// UserCostumeItem, and an owned item appears once per copy. For example, two copies of one
    /// item give two entries for it.
    /// </summary>
    public List<Compound.CostumeItemInventoryData> GetCostumeItemInventoryDataList()
    {
        var ret = new List<Compound.CostumeItemInventoryData>();
        foreach (var costumeItem in TableManager.Inst.GetCostumeItmeList())
        {
            var userCostumeItems = userField.userCostumeItemList.Where(u => u.CostumeItemId == costumeItem.CostumeItemId);
            // Count() re-runs the Where query, and the foreach below enumerates it again. Both
            // passes read the same list.
            if (userCostumeItems.Count() == 0)
            {
                ret.Add(new Compound.CostumeItemInventoryData()
                {
                    CostumeItem = costumeItem,
                    UserCostumeItem = null
                });
            }
            else
            {
                foreach (var userCostumeItem in userCostumeItems)
                {
                    ret.Add(new Compound.CostumeItemInventoryData()
                    {
                        CostumeItem = costumeItem,
                        UserCostumeItem = userCostumeItem
                    });
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns null when the skill id is not in the table. UserSkill and UserSkillActiveHistory are
    /// null when the player has no record for the skill.
    /// </summary>
    public Compound.TapSkillData GetTapSkillData(int skillId)
    {
        var tableTapSkill = TableManager.Inst.GetTapSkill(skillId);
        if (tableTapSkill != null)
        {
            return new Compound.TapSkillData()
            {
                Skill = tableTapSkill,
                UserSkill = userField.userSkillList.FirstOrDefault(u => u.SkillId == skillId),
                UserSkillActiveHistory = userField.userSkillActiveHistroyList.FirstOrDefault(u => u.SkillId == skillId)
            };
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the recharge length from the table together with the player's current recharge
    /// window, which ResetTapSkillActiveHistory replaces.
    /// </summary>
    public Compound.AdRechargeSkillHistoryData GetAdRechargeSkillHistoryData()
    {
        return new Compound.AdRechargeSkillHistoryData()
        {
            AdSkillRechargeSeconds = TableManager.Inst.AdSkillRechargeSeconds(),
            UserAdRechargeSkillHistory = userField.userAdRechargeSkillHistory
        };
    }

    /// <summary>
    /// Returns one entry per shop item. The buy history is null until the item is first bought
    /// through BuyShopItem.
    /// </summary>
    public List<Compound.ShopItemData> GetShopItemDataList()
    {
        return TableManager.Inst.GetShopItemList().ConvertAll(s => new Compound.ShopItemData()
        {
            ShopItem = s,
            UserShopItemBuyHistory = userField.userShopItemBuyHistoryList.FirstOrDefault(u => u.ShopItemId == s.ShopItemId)
        });
    }

    /// <summary>
    /// Table rows for one achievement are its steps. They are grouped by AchievementId, and GroupBy
    /// keeps the order in which each id first appears. UserAchievement is null until the player
    /// claims a step.
    /// </summary>
    public List<Compound.AchievementData> GetAchievementDataList()
    {
        return TableManager.Inst.GetAchievementList()
            .GroupBy(k => k.AchievementId, (key, group) => new {key, group})
            .ToList()
            .ConvertAll(a => new Compound.AchievementData()
            {
                AchievementId = a.key,
                AchievementList = a.group.ToList(),
                UserAchievement = userField.userAchievementList.FirstOrDefault(a2 => a2.AchievementId == a.key)
            });
    }

    /// <summary>
    /// Pairs the table list of daily events with the player's daily event record.
    /// </summary>
    public Compound.DailyEventData GetDailyEventData()
    {
        return new Compound.DailyEventData()
        {
            DailyEventList = TableManager.Inst.GetDailyEventList(),
            UserDailyEvent = userField.userDailyEvent
        };
    }

    /// <summary>
    /// Rebuilds the passive income cache from scratch. It is needed when a change affects every
    /// generator's income at once, such as a total income multiplier or the costume count, where
    /// step-by-step updates would be wrong.
    /// </summary>
    void RecalcTickIncomeSum()
    {
        tickIncomeSum = 0;
        foreach (var generator in GetPassiveResourceGeneratorDataList())
        {
            tickIncomeSum += generator.GetIncome();
        }
    }

    /// <summary>
    /// Income credited by one call, the heart total after it, and the asset result of the credit.
    /// </summary>
    public class IncomeResult
    {
        public BigInteger CurrentIncome;
        public BigInteger CurrentHeart;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    /// <summary>
    /// One tap: counts it and credits the tap skill processor's current income to hearts. The
    /// UpdateDate of the heart record is set to the passed time.
    /// </summary>
    public IncomeResult CalcTab(DateTime now)
    {
        userField.tapCount++;

        var income = tapSkillProcessor.GetIncome();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = income
        });

        heartResource.UpdateDate = now;

        return new IncomeResult()
        {
            CurrentIncome = income,
            CurrentHeart = heartResource.Amount,
            ApplyGameAssetResult = r
        };
    }

    /// <summary>
    /// Credits passive income for the whole seconds since the last tick. While hibernating it
    /// returns zero and leaves the clock alone.
    /// </summary>
    public IncomeResult CalcTick(DateTime nowSecond)
    {
        // lastTickSecond is not advanced here. OnSetPause resets it on resume, so paused time is
        // never paid out by a later tick.
        if (isHibernation)
        {
            return new IncomeResult()
            {
                CurrentIncome = 0,
                CurrentHeart = heartResource.Amount,
                ApplyGameAssetResult = new ApplyGameAssetResult()
            };
        }

        // Both values are whole seconds, so the gap is a whole number of seconds. A tick three
        // seconds late pays for three seconds.
        var deltaSeconds = nowSecond - lastTickSecond;
        lastTickSecond = nowSecond;

        // Example: a tickIncomeSum of 50 over a 3 second gap gives 150. An active skill bonus of
        // 20 then adds 150*20/100 = 30, for 180. The percent bonus uses integer division.
        var income = tickIncomeSum * new BigInteger(deltaSeconds.TotalSeconds);
        {
            var incomeFactorDelta = this.tapSkillProcessor.ActiveIncomeFactorDelta;
            if (incomeFactorDelta > 0)
                income += (income * incomeFactorDelta) / 100;
        }
        
        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = income
        });

        heartResource.UpdateDate = nowSecond;

        return new IncomeResult()
        {
            CurrentIncome = income,
            CurrentHeart = heartResource.Amount,
            ApplyGameAssetResult = r
        };
    }

    /// <summary>
    /// Credits an amount given by the caller to hearts. A negative value lowers the balance.
    /// </summary>
    public IncomeResult CalcCustomIncome(DateTime now,BigInteger income)
    {
        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = income
        });

        heartResource.UpdateDate = now;

        return new IncomeResult()
        {
            CurrentIncome = income,
            CurrentHeart = heartResource.Amount,
            ApplyGameAssetResult = r
        };
    }

    public User.UserResource GetHeartResource()
    {
        return heartResource;
    }

    public User.UserResource GetGemResource()
    {
        return gemResource;
    }

    /// <summary>
    /// Tap income as the tap skill processor reports it now. It is the same value CalcTab would
    /// credit next.
    /// </summary>
    public BigInteger GetTabIncome()
    {
        return tapSkillProcessor.GetIncome();
    }

    public BigInteger GetTickIncomeSum()
    {
        return tickIncomeSum;
    }

    /// <summary>
    /// Per-second passive income with the active skill bonus, using the same percent formula as
    /// CalcTick. Because of truncation, 7 per second with a bonus of 20 shows 7 + 140/100 = 8.
    /// </summary>
    public BigInteger GetTickIncomeSumWithSkillBonus()
    {
        var incomeFactorDelta = this.tapSkillProcessor.ActiveIncomeFactorDelta;

        if (incomeFactorDelta > 0)
            return tickIncomeSum + (tickIncomeSum * incomeFactorDelta) / 100;
        else
            return tickIncomeSum;
    }

    /// <summary>
    /// Product of the reward values of every TOTAL_INCOME_MULTIPLIER achievement step the player
    /// has reached. A step counts when its sequence is at or below the player's current sequence
    /// for that achievement. It starts at 1, so with no reached steps the result is 1.
    /// </summary>
    public BigInteger GetPassiveIncomeMultiplier()
    {
        var mul = new BigInteger(1);
        var achievementAssetList = TableManager.Inst.GetAchievementList().Where(a => a.Reward.AssetType == DefineStruct.AssetType.TOTAL_INCOME_MULTIPLIER);
        foreach (var userAchievement in userField.userAchievementList)
        {
            // Example: a player at sequence 3 of an achievement whose steps 1 and 3 give x2 and x3
            // multiplies in both, for x6. A step 4 is not counted yet.
            foreach (var achievementAsset in achievementAssetList.Where(a =>
                a.AchievementId == userAchievement.AchievementId && a.AchievementSequenceId <= userAchievement.AchievementSequenceId))
            {
                mul *= achievementAsset.Reward.Value;
            }
        }

        return mul;
    }

    /// <summary>
    /// Same product as GetPassiveIncomeMultiplier, but TAP_INCOME_MULTIPLIER rewards are counted as
    /// well. It is computed on every call, so no cache has to be refreshed when those rewards are
    /// granted.
    /// </summary>
    public BigInteger GetTapIncomeMultiplier()
    {
        var mul = new BigInteger(1);
        var achievementAssetList =
            TableManager.Inst.GetAchievementList().Where(a => a.Reward.AssetType == DefineStruct.AssetType.TOTAL_INCOME_MULTIPLIER ||
                                                              a.Reward.AssetType == DefineStruct.AssetType.TAP_INCOME_MULTIPLIER);
        foreach (var userAchievement in userField.userAchievementList)
        {
            foreach (var achievementAsset in achievementAssetList.Where(a =>
                a.AchievementId == userAchievement.AchievementId && a.AchievementSequenceId <= userAchievement.AchievementSequenceId))
            {
                mul *= achievementAsset.Reward.Value;
            }
        }

        return mul;
    }

    public TapSkillProcessor GetTapSkillProcessor()
    {
        return tapSkillProcessor;
    }

    public int GetUserSkillListCount()
    {
        return userField.userSkillList.Count;
    }

    /// <summary>
    /// Accumulated effects of one or more ApplyGameAsset calls. Callers combine nested and chained
    /// applications through Merge.
    /// </summary>
    public class ApplyGameAssetResult
    {
        public List<User.UserTapSkill> UserTapSkillList = new List<User.UserTapSkill>();
        public bool TapIncomeMultiplierChange;
        public bool TotalIncomeMultiplierChange;
        public BigInteger DeltaHeart = 0;
        public BigInteger DeltaGem = 0;
        public bool AchievementNoti;

        /// <summary>
        /// Skill lists are concatenated, change flags are ORed, and heart and gem deltas are
        /// summed. A merged result therefore covers every step of an action.
        /// </summary>
        public void Merge(ApplyGameAssetResult r)
        {
            UserTapSkillList.AddRange(r.UserTapSkillList);
            TapIncomeMultiplierChange |= r.TapIncomeMultiplierChange;
            TotalIncomeMultiplierChange |= r.TotalIncomeMultiplierChange;
            AchievementNoti |= r.AchievementNoti;

            DeltaHeart += r.DeltaHeart;
            DeltaGem += r.DeltaGem;
        }
    }

    public class UpgradeTapSkillResult
    {
        public User.UserTapSkill UserTapSkill;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    public class ActiveTapSkillResult
    {
        public User.UserTapSkillActiveHistory UserTapSkillActiveHistory;
        public List<Compound.SkillEffectEvent> EventList;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    public class UpgradeGeneratorResult
    {
        public User.UserResourceGenerator UserResourceGenerator; 
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    public class BuyCostumeItemResult
    {
        public Table.CostumeItem CostumeItem;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    public class GetRewardAchievementResult
    {
        public User.UserAchievement UserAchievement;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    public class BuyShopItemResult
    {
        public User.UserShopItemBuyHistory UserShopItemBuyHistory;
        public ApplyGameAssetResult ApplyGameAssetResult;
    }

    /// <summary>
    /// Charges the heart cost, then sets the generator to its next level. Both values are read from
    /// generatorData before either change is applied, and the merged result includes any upgrade
    /// trigger rewards the new level unlocks.
    /// </summary>
    public UpgradeGeneratorResult UpgradeGenerator(Compound.ResourceGeneratorData generatorData)
    {
        var result = new ApplyGameAssetResult();

        // The cost is sent as a negative ADD_RESOURCE. This method does not check the balance.
        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = -generatorData.GetUpgradeCost()
        });
        result.Merge(r);

        var resourceGeneratorId = generatorData.ResourceGenerator.ResourceGeneratorId;
        var nextLevel = generatorData.GetNextLevel();

        var r2 = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.RESOURCE_GENERATOR_LEVEL,
            Key = resourceGeneratorId,
            Value = nextLevel
        });
        result.Merge(r2);

        return new UpgradeGeneratorResult()
        {
            UserResourceGenerator = userField.userResourceGeneratorList.FirstOrDefault(u => u.ResourceGeneratorId == resourceGeneratorId),
            ApplyGameAssetResult = result
        };
    }

    /// <summary>
    /// Same flow as UpgradeGenerator, using the _10 cost and target level from generatorData.
    /// </summary>
    public UpgradeGeneratorResult UpgradeGenerator_10(Compound.ResourceGeneratorData generatorData)
    {
        var result = new ApplyGameAssetResult();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = -generatorData.GetUpgradeCost_10()
        });
        result.Merge(r);

        var resourceGeneratorId = generatorData.ResourceGenerator.ResourceGeneratorId;
        var nextLevel = generatorData.GetNextLevel_10();

        var r2 = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.RESOURCE_GENERATOR_LEVEL,
            Key = resourceGeneratorId,
            Value = nextLevel
        });
        result.Merge(r2);

        return new UpgradeGeneratorResult()
        {
            UserResourceGenerator = userField.userResourceGeneratorList.FirstOrDefault(u => u.ResourceGeneratorId == resourceGeneratorId),
            ApplyGameAssetResult = result
        };
    }

    /// <summary>
    /// Same flow as UpgradeGenerator, using the _100 cost and target level from generatorData.
    /// </summary>
    public UpgradeGeneratorResult UpgradeGenerator_100(Compound.ResourceGeneratorData generatorData)
    {
        var result = new ApplyGameAssetResult();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = -generatorData.GetUpgradeCost_100()
        });
        result.Merge(r);

        var resourceGeneratorId = generatorData.ResourceGenerator.ResourceGeneratorId;
        var nextLevel = generatorData.GetNextLevel_100();

        var r2 = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.RESOURCE_GENERATOR_LEVEL,
            Key = resourceGeneratorId,
            Value = nextLevel
        });
        result.Merge(r2);

        return new UpgradeGeneratorResult()
        {
            UserResourceGenerator = userField.userResourceGeneratorList.FirstOrDefault(u => u.ResourceGeneratorId == resourceGeneratorId),
            ApplyGameAssetResult = result
        };
    }

    /// <summary>
    /// Sets the double income level with no charge taken here. The result is the single
    /// ApplyGameAssetResult of that change.
    /// </summary>
    public UpgradeGeneratorResult UpgradeDoubleBonusGenerator(Compound.ResourceGeneratorData generatorData)
    {
        var resourceGeneratorId = generatorData.ResourceGenerator.ResourceGeneratorId;
        var nextLevel = generatorData.GetNextDoubleIncomeLevel();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.RESOURCE_GENERATOR_DOUBLE_INCOME_LEVEL,
            Key = resourceGeneratorId,
            Value = nextLevel
        });

        return new UpgradeGeneratorResult()
        {
            UserResourceGenerator = userField.userResourceGeneratorList.FirstOrDefault(u => u.ResourceGeneratorId == resourceGeneratorId),
            ApplyGameAssetResult = r
        };
    }

    /// <summary>
    /// The trigger id is recorded before its reward is applied. If the reward re-enters
    /// ApplyGameAsset and scans triggers again, this trigger is already excluded.
    /// </summary>
    ApplyGameAssetResult ProcessResourceGeneratorUpgradeTrigger(Table.ResourceGeneratorUpgradeTrigger trigger)
    {
        userField.userResourceGeneratorUpgradeTriggerHistoryList.Add(trigger.ResourceGeneratorUpgradeTriggerId);
        return ApplyGameAsset(trigger.Reward);
    }

    /// <summary>
    /// Charges the current costume price in hearts, then grants a random costume from the same
    /// collection as the shop entry. The price comes from the costume count before the purchase,
    /// because ADD_COSTUME runs afterwards.
    /// </summary>
    public BuyCostumeItemResult BuyCostumeItem(Compound.CostumeItemShopData costumeItemData)
    {
        var result = new ApplyGameAssetResult();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = -GetCostumeCost()
        });
        result.Merge(r);

        var collectionId = costumeItemData.CostumeItemShop.CostumeCollectionId;
        var sameCollectionCostumeItems = TableManager.Inst.GetCostumeItmeList().Where(i => i.CostumeCollectionId == collectionId).ToList();
        var sameCollectionCount = sameCollectionCostumeItems.Count;
        var randomIndex = 0;
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index is
        // always a valid position in the list.
        if (sameCollectionCount > 0)
            randomIndex = UnityEngine.Random.Range(0, sameCollectionCount);

        var costumeItem = sameCollectionCostumeItems[randomIndex];
        var newCostumeId = costumeItem.CostumeItemId;

        // ADD_COSTUME also equips the new costume and rebuilds passive income.
        var r2 = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_COSTUME,
            Key = newCostumeId,
            Value = 1
        });
        result.Merge(r2);

        return new BuyCostumeItemResult() { CostumeItem = costumeItem, ApplyGameAssetResult = result };
    }

    /// <summary>
    /// Same pay-then-level flow as UpgradeGenerator, but the cost is paid in gems.
    /// </summary>
    public UpgradeTapSkillResult UpgradeTapSkill(Compound.TapSkillData tapSkillData)
    {
        var result = new ApplyGameAssetResult();

        var r = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = GemResourceId,
            Value = -tapSkillData.GetUpgradeCost()
        });
        result.Merge(r);

        var skillId = tapSkillData.Skill.SkillId;
        var nextLevel = tapSkillData.GetNextLevel();

        var r2 = ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.TAPSKILL_LEVEL,
            Key = skillId,
            Value = nextLevel
        });
        result.Merge(r2);

        return new UpgradeTapSkillResult()
        {
            UserTapSkill = userField.userSkillList.FirstOrDefault(u => u.SkillId == skillId),
            ApplyGameAssetResult = result
        };
    }

    /// <summary>
    /// Counts an activation on the player's skill record if one exists. It creates the activation
    /// history on first use and lets the processor start the skill. ApplyGameAssetResult is left
    /// null in the returned object.
    /// </summary>
    public ActiveTapSkillResult ActvieTapSkill(DateTime now, Compound.TapSkillData tapSkillData)
    {
        var skillId = tapSkillData.Skill.SkillId;
        var userTapSkill = userField.userSkillList.FirstOrDefault(u => u.SkillId == skillId);
        if (userTapSkill != null)
        {
            userTapSkill.ActiveCount += 1;
        }

        var userTapSkillActiveHistory = userField.userSkillActiveHistroyList.FirstOrDefault(u => u.SkillId == skillId);
        // Only on the first activation of this skill is a history record added and the processor
        // told about it. Later activations reuse that record.
        if (userTapSkillActiveHistory == null)
        {
            userTapSkillActiveHistory = new User.UserTapSkillActiveHistory()
            {
                SkillId = skillId
            };
            userField.userSkillActiveHistroyList.Add(userTapSkillActiveHistory);
            tapSkillProcessor.OnFirstActiveSkill(userTapSkillActiveHistory);
        }

        // The processor starts the skill at the passed time and returns the effect events for the
        // caller to play.
        var eventList = tapSkillProcessor.SkillActive(skillId, now);
        return new ActiveTapSkillResult()
        {
            UserTapSkillActiveHistory = userTapSkillActiveHistory,
            EventList = eventList
        };
    }

    /// <summary>
    /// Clears all skill activation histories in both the save and the processor. It then opens a
    /// new ad recharge window that starts now and is ready after the table's recharge seconds.
    /// </summary>
    public User.UserAdRechargeSkillHistory ResetTapSkillActiveHistory(DateTime now)
    {
        userField.userSkillActiveHistroyList.Clear();
        tapSkillProcessor.ResetTapSkillActiveHistory();
        userField.userAdRechargeSkillHistory = new User.UserAdRechargeSkillHistory()
        {
            ActivateStartTime = now,
            ActivateReadyTime = now.AddSeconds(TableManager.Inst.AdSkillRechargeSeconds())
        };
        return userField.userAdRechargeSkillHistory;
    }

    /// <summary>
    /// Applies a shop item by id and starts its cooldown. The cooldown is stored as
    /// ActivateReadyTime = now + DelaySeconds and is overwritten on each purchase.
    /// </summary>
    public BuyShopItemResult BuyShopItem(DateTime now, Compound.ShopItemData shopItemData)
    {
        var shopItmeId = shopItemData.ShopItem.ShopItemId;
        ApplyGameAssetResult applyGameAssetResult = null;
        // Item 1 grants hearts scaled by current passive income. For example, 100 per second with
        // Value 600 grants 60000. Item 2 grants Value gems. For any other id no asset is applied,
        // and the result's ApplyGameAssetResult stays null.
        if (shopItmeId == 1)
        {
            applyGameAssetResult = ApplyGameAsset(new DefineStruct.GameAsset()
            {
                AssetType = DefineStruct.AssetType.ADD_RESOURCE,
                Key = HeartResourceId,
                Value = tickIncomeSum * shopItemData.ShopItem.Value
            });
        }
        else if (shopItmeId == 2)
        {
            applyGameAssetResult = ApplyGameAsset(new DefineStruct.GameAsset()
            {
                AssetType = DefineStruct.AssetType.ADD_RESOURCE,
                Key = GemResourceId,
                Value = shopItemData.ShopItem.Value
            });
        }

        var userShopItemBuyHistory = userField.userShopItemBuyHistoryList.FirstOrDefault(h => h.ShopItemId == shopItmeId);
        if (userShopItemBuyHistory != null)
        {
            userShopItemBuyHistory.ActivateReadyTime = now.AddSeconds(shopItemData.ShopItem.DelaySeconds);
        }
        else
        {
            userShopItemBuyHistory = new User.UserShopItemBuyHistory()
            {
                ShopItemId = shopItmeId,
                ActivateReadyTime = now.AddSeconds(shopItemData.ShopItem.DelaySeconds),
            };
            userField.userShopItemBuyHistoryList.Add(userShopItemBuyHistory);
        }

        return new BuyShopItemResult() { UserShopItemBuyHistory = userShopItemBuyHistory, ApplyGameAssetResult = applyGameAssetResult };
    }

    /// <summary>
    /// Claims the current step of an achievement. It returns null when every step is complete.
    /// Otherwise it records the claimed sequence and grants the step's reward.
    /// </summary>
    public GetRewardAchievementResult GetRewardAchievement(Compound.AchievementData achievementData)
    {
        if (achievementData.CheckAllComplete())
        {
            return null;
        }

        var achievment = achievementData.GetCurrentAchievement();
        var userAchievement = userField.userAchievementList.FirstOrDefault(a => a.AchievementId == achievment.AchievementId);
        if (userAchievement == null)
        {
            userAchievement = new User.UserAchievement()
            {
                AchievementId = achievment.AchievementId,
                AchievementSequenceId = achievment.AchievementSequenceId
            };
            userField.userAchievementList.Add(userAchievement);
        }
        else
        {
            // The sequence is stored before the reward is applied below. A TOTAL_INCOME_MULTIPLIER
            // reward that rebuilds income therefore already counts the newly claimed step.
            userAchievement.AchievementSequenceId = achievment.AchievementSequenceId;
        }

        return new GetRewardAchievementResult()
        {
            UserAchievement = userAchievement,
            ApplyGameAssetResult = ApplyGameAsset(achievment.Reward)
        };
    }

    /// <summary>
    /// Does nothing before Init. Otherwise writes the save data along with the current time.
    /// </summary>
    public void Save()
    {
        if (userField == null)
        {
            return;
        }

        UserBinary.Save(userField, Now);
    }

    /// <summary>
    /// Returns the highest owned generator id, or 1 when none is owned.
    /// </summary>
    public int GetLastGeneratorId()
    {
        if (userField.userResourceGeneratorList.Count > 0)
            return userField.userResourceGeneratorList.Max(u => u.ResourceGeneratorId);
        else
            return 1;
    }

    /// <summary>
    /// Idle income equals passive income per second times the time since the save date, capped at 2
    /// hours. Example: 3 hours away at 10 per second counts 7200 seconds, for 72000.
    /// </summary>
    public InitialzeResult CreateInitResult(DateTime now)
    {
        var deltaSeconds = now - userField.saveDate;
        var deltaTotalSeconds = deltaSeconds.TotalSeconds;
        const int IdleIncomeMaxSeconds = 2 * 60 * 60;
        if (deltaTotalSeconds > IdleIncomeMaxSeconds)
            deltaTotalSeconds = IdleIncomeMaxSeconds;

        // The popup needs more than 15 minutes away, some passive income, and a tutorial quest id
        // above zero.
        const double IdleIncomeAdPopupNeedSeconds = 15*60;

        return new InitialzeResult()
        {
            IdleIncome = tickIncomeSum * new BigInteger(deltaTotalSeconds),
            NeedIdleIncomeAdPopup = deltaTotalSeconds > IdleIncomeAdPopupNeedSeconds && tickIncomeSum > 0 && userField.currentTutorialQuestId > 0
        };
    }

    /// <summary>
    /// Credits the idle income from InitialzeResult to hearts.
    /// </summary>
    public ApplyGameAssetResult ApplyIdleIncome(BigInteger idleIncome)
    {
        return ApplyGameAsset(new DefineStruct.GameAsset()
        {
            AssetType = DefineStruct.AssetType.ADD_RESOURCE,
            Key = HeartResourceId,
            Value = idleIncome
        });
    }

    public int GetCurrentUserCostumeId()
    {
        return userField.currentUserCostumeId;
    }

    /// <summary>
    /// Returns the value that was stored.
    /// </summary>
    public int SetCurrentUserCostumeId(int currentUserCostumeId)
    {
        return userField.currentUserCostumeId = currentUserCostumeId;
    }

    public int SetTutorial(int tutorial)
    {
        userField.currentTutorialQuestId = tutorial;
        return tutorial;
    }

    public int GetTutorialQuestId()
    {
        return userField.currentTutorialQuestId;
    }

    /// <summary>
    /// True while the current tutorial quest id is at or below the table's highest tutorial quest
    /// id.
    /// </summary>
    public bool IsTutorial() {
        var max = TableManager.Inst.GetMaxTutorialQuestId();
        if (userField.currentTutorialQuestId > max) return false;
        else return true;
    }

    public int GetCostumeCount()
    {
        return userField.userCostumeItemList.Count;
    }

    /// <summary>
    /// Five slots per owned generator plus five extra. Three generators give (3 + 1) * 5 = 20.
    /// </summary>
    public int GetCostumeInventoryCapacity()
    {
        return (userField.userResourceGeneratorList.Count() + 1) * 5;
    }

    /// <summary>
    /// Counts distinct costume kinds, so duplicate copies count once.
    /// </summary>
    public int GetCollectionCount()
    {
        return userField.userCostumeItemList.Select(s => s.CostumeItemId).Distinct().Count();
    }

    public BigInteger GetCostumeCost()
    {
        return TableManager.Inst.GetCostumeCost(GetCostumeCount());
    }

    public bool ExistResourceGenerator(int resourceGeneratorId)
    {
        return userField.userResourceGeneratorList.Exists(u => u.ResourceGeneratorId == resourceGeneratorId);
    }

    /// <summary>
    /// Counts owned copies from one collection, duplicates included. This is unlike
    /// GetCollectionCount.
    /// </summary>
    public int GetCostumeSeriesCount(int collectionId)
    {
        var costumeItemList = TableManager.Inst.GetCostumeItmeList().Where(i => i.CostumeCollectionId == collectionId).ToList();
        return userField.userCostumeItemList.Where(u => costumeItemList.Exists(i => i.CostumeItemId == u.CostumeItemId)).Count();
    }

    /// <summary>
    /// Reads the player's current value for a condition type and key. It gives 0 when the matching
    /// record is missing, and throws NotSupportedException for types not handled here.
    /// </summary>
    public DefineStruct.GameCondition GetCondition(DefineStruct.ConditionType type, int key = 0)
    {
        var r = new DefineStruct.GameCondition()
        {
            ConditionType = DefineStruct.ConditionType.GENERATOR_LEVEL,
            Key = key,
            Value = new BigInteger(0)
        };

        switch (type)
        {
            case DefineStruct.ConditionType.GENERATOR_LEVEL:
            {
                var u = userField.userResourceGeneratorList.FirstOrDefault(u2 => u2.ResourceGeneratorId == key);
                if (u != null)
                {
                    r.Value = u.Level;
                }

                break;
            }
            case DefineStruct.ConditionType.GENERATOR_DOUBLE_INCOME_LEVEL:
            {
                var u = userField.userResourceGeneratorList.FirstOrDefault(u2 => u2.ResourceGeneratorId == key);
                if (u != null)
                {
                    r.Value = u.DoubleIncomeLevel;
                }

                break;
            }
            case DefineStruct.ConditionType.RESOURCE_AMOUNT:
            {
                var u = userField.userResourceList.FirstOrDefault(u2 => u2.ResourceId == key);
                if (u != null)
                {
                    r.Value = u.Amount;
                }
                
                break;
            }
            case DefineStruct.ConditionType.PASSIVE_GENERATOR_LEVEL_SUM:
            {
                // Sums levels of owned passive generators only. Unowned generators have no
                // UserResourceGenerator and add nothing.
                foreach (var passiveGenerator in GetPassiveResourceGeneratorDataList())
                {
                    if (passiveGenerator.UserResourceGenerator != null)
                    {
                        r.Value += passiveGenerator.UserResourceGenerator.Level;
                    }
                }
                
                break;
            }
            case DefineStruct.ConditionType.ACCUMULATED_COSTUME_COUNT:
            {
                r.Value = userField.userCostumeItemList.Count;

                break;
            }
            default:
            {
                throw new NotSupportedException();
            }
        }
        
        return r;
    }

    /// <summary>
    /// Applies one asset to the save data and returns its effects. It keeps tickIncomeSum in step
    /// with generator, multiplier and costume changes. Generator level changes can fire upgrade
    /// triggers whose rewards come back through this method, with their results merged in.
    /// </summary>
    public ApplyGameAssetResult ApplyGameAsset(DefineStruct.GameAsset asset)
    {
        var result = new ApplyGameAssetResult();

        switch (asset.AssetType)
        {
            // The amount is added only if the player has a record for the resource. The heart or
            // gem delta is reported either way.
            case DefineStruct.AssetType.ADD_RESOURCE:
            {
                var userResource = userField.userResourceList.FirstOrDefault(r => r.ResourceId == asset.Key);
                if (userResource != null)
                {
                    userResource.Amount += asset.Value;
                }

                if (asset.Key == HeartResourceId)
                {
                    result.DeltaHeart += asset.Value;
                }
                else if (asset.Key == GemResourceId)
                {
                    result.DeltaGem += asset.Value;
                }

                break;
            }
            // Sets a generator's level, creating its record on first level-up. It then fires every
            // unprocessed upgrade trigger whose condition key is this generator and whose required
            // level has been reached.
            case DefineStruct.AssetType.RESOURCE_GENERATOR_LEVEL:
            {
                var resourceGeneratorId = asset.Key;
                var generatorData = CreateResourceGeneratorData(resourceGeneratorId);

                //새로운 재화생성기라면
                if (generatorData.UserResourceGenerator == null)
                {
                    // A new record starts at the asset's level with no double income, producing
                    // hearts.
                    generatorData.UserResourceGenerator = new User.UserResourceGenerator()
                    {
                        ResourceGeneratorId = resourceGeneratorId,
                        Level = asset.IntValue,
                        DoubleIncomeLevel = 0,
                        ResourceId = HeartResourceId
                    };

                    userField.userResourceGeneratorList.Add(generatorData.UserResourceGenerator);

                    MELRATRA.Analytics.LogAttain_Object(resourceGeneratorId);

                    // On first ownership, a passive generator's income is added to the cached sum.
                    if (generatorData.ResourceGenerator.Type == DefineStruct.GeneratorType.PASSIVE)
                    {
                        tickIncomeSum += generatorData.GetIncome();
                    }

                    // The tap skill processor is told the first time the tap generator is leveled.
                    if (resourceGeneratorId == TabResourceGeneratorId)
                    {
                        tapSkillProcessor.OnFirstUpgradeTapResourceGenerator(generatorData.UserResourceGenerator);
                    }
                }
                else
                {
                    // The old income is removed, the level is changed and the new income is added.
                    // The cache then moves by exactly the difference without a full rebuild.
                    if (generatorData.ResourceGenerator.Type == DefineStruct.GeneratorType.PASSIVE)
                    {
                        tickIncomeSum -= generatorData.GetIncome();
                    }

                    generatorData.UserResourceGenerator.Level = asset.IntValue;

                    if (generatorData.ResourceGenerator.Type == DefineStruct.GeneratorType.PASSIVE)
                    {
                        tickIncomeSum += generatorData.GetIncome();
                    }
                }

                // Several triggers can fire at once. A jump from level 8 to 12 fires unprocessed
                // triggers at 10 and 12 in table order.
                var userUpgradeTriggerList = userField.userResourceGeneratorUpgradeTriggerHistoryList;
                var triggerList = TableManager.Inst.GetResourceGeneratorUpgradeTriggerList().Where(w =>
                        userUpgradeTriggerList.Contains(w.ResourceGeneratorUpgradeTriggerId) == false &&
                        w.Condition.Key == generatorData.UserResourceGenerator.ResourceGeneratorId &&
                        w.Condition.IntValue <= generatorData.UserResourceGenerator.Level)
                    .ToList();
                foreach (var trigger in triggerList)
                {
                    var triggerResult = ProcessResourceGeneratorUpgradeTrigger(trigger);
                    result.Merge(triggerResult);
                }

                break;
            }

            case DefineStruct.AssetType.RESOURCE_GENERATOR_DOUBLE_INCOME_LEVEL:
            {
                var resourceGeneratorId = asset.Key;
                var generatorData = CreateResourceGeneratorData(resourceGeneratorId);

                //2배보상의 경우 없는 생성기에 대한 2배보상은 존재하지 않음으로 별도 처리를 할 필요가 없음.

                if (generatorData.UserResourceGenerator != null)
                {
                    if (generatorData.ResourceGenerator.Type == DefineStruct.GeneratorType.PASSIVE)
                    {
                        tickIncomeSum -= generatorData.GetIncome();
                    }

                    generatorData.UserResourceGenerator.DoubleIncomeLevel = asset.IntValue;

                    if (generatorData.ResourceGenerator.Type == DefineStruct.GeneratorType.PASSIVE)
                    {
                        tickIncomeSum += generatorData.GetIncome();
                    }
                }

                // Level-up analytics for the tap generator are logged with its current level, not
                // its double income level.
                if(resourceGeneratorId == TabResourceGeneratorId && generatorData.UserResourceGenerator != null)
                {
                    MELRATRA.Analytics.LogUserLevelUp(generatorData.UserResourceGenerator.Level);
                }

                break;
            }
            
            // Only flagged. The tap multiplier is recomputed from achievements on every call, so
            // there is no cache to refresh.
            case DefineStruct.AssetType.TAP_INCOME_MULTIPLIER:
            {
                result.TapIncomeMultiplierChange = true;

                break;
            }
            
            // The passive multiplier affects every generator's income, so the whole cache is
            // rebuilt.
            case DefineStruct.AssetType.TOTAL_INCOME_MULTIPLIER:
            {
                result.TotalIncomeMultiplierChange = true;

                RecalcTickIncomeSum();

                break;
            }
            
            // Creates the skill record, or raises its level. A lower or equal level leaves the
            // record alone, and only created or raised skills go into UserTapSkillList.
            case DefineStruct.AssetType.TAPSKILL_LEVEL:
            {
                var userTapSkill = userField.userSkillList.FirstOrDefault(s => s.SkillId == asset.Key);
                if (userTapSkill == null)
                {
                    userTapSkill = new User.UserTapSkill()
                    {
                        SkillId = asset.Key,
                        Level = asset.IntValue
                    };
                    userField.userSkillList.Add(userTapSkill);
                    tapSkillProcessor.OnFirstUpgradeTapSkill(userTapSkill);
                    result.UserTapSkillList.Add(userTapSkill);
                }
                else if(userTapSkill.Level < asset.IntValue)
                {
                    userTapSkill.Level = asset.IntValue;
                    result.UserTapSkillList.Add(userTapSkill);
                }

                // Skills 1 to 3 are logged whenever this case runs, even if the level did not
                // change.
                switch (userTapSkill.SkillId)
                {
                    case 1:
                        MELRATRA.Analytics.LogLevelUp_Skill1(userTapSkill.Level);
                        break;
                    case 2:
                        MELRATRA.Analytics.LogLevelUp_Skill2(userTapSkill.Level);
                        break;
                    case 3:
                        MELRATRA.Analytics.LogLevelUp_Skill3(userTapSkill.Level);
                        break;
                }

                break;
            }
            // Always adds one new copy with a fresh id, whatever asset.Value holds.
            case DefineStruct.AssetType.ADD_COSTUME:
            {
                var newCostumeId = GetNewUserCostumeItemId();
                var costumeItemId = asset.Key;
                userField.userCostumeItemList.Add(new User.UserCostumeItem()
                {
                    UserCostumeItemId = newCostumeId,
                    CostumeItemId = costumeItemId,
                });

                MELRATRA.Analytics.LogAttain_Dress(costumeItemId);

                // The new costume is equipped at once.
                userField.currentUserCostumeId = newCostumeId;

                // The costume count feeds generator income through GetCostumeDoubleIncomeLevel, so
                // the passive cache is rebuilt.
                RecalcTickIncomeSum();

                break;

            }
            default:
            {
                throw new NotSupportedException();
            }
        }
        
        return result;
    }

    /// <summary>
    /// Returns one more than the highest id in either the owned or the extra costume list, and at
    /// least 1. With a highest owned id of 4 and a highest extra id of 7 the result is 8, so ids do
    /// not clash across both lists.
    /// </summary>
    public int GetNewUserCostumeItemId()
    {
        var newUserCostumeId = 1;
        if (userField.userCostumeItemList.Count > 0)
        {
            var maxUserCostumeInItemId = userField.userCostumeItemList.Max(i => i.UserCostumeItemId) + 1;
            newUserCostumeId = Mathf.Max(newUserCostumeId, maxUserCostumeInItemId);
        }
        
        if (userField.userCostumeItemExtraList.Count > 0)
        {
            var maxUserCostumeExtraItemId = userField.userCostumeItemExtraList.Max(i => i.UserCostumeItemId) + 1;
            newUserCostumeId = Mathf.Max(newUserCostumeId, maxUserCostumeExtraItemId);
        }

        return newUserCostumeId;
    }

    /// <summary>
    /// Acts only when the pause state changes, so repeated calls with the same value leave the
    /// clock alone.
    /// </summary>
    public void OnSetPause(bool pause)
    {
        if (isHibernation != pause)
        {
            isHibernation = pause;
            // On resume the tick clock restarts from now, so the paused gap is skipped by the next
            // CalcTick.
            if (isHibernation == false)
            {
                lastTickSecond = NowSecond;
            }
        }
    }
}
