/*
 * Computes tap income and upgrade costs for the tap resource generator, and tracks six tap skills:
 * three active and three passive. Init must run first, because it pulls the generator data and
 * skill data from UserManager and every other member reads those references. Income takes the
 * table income and applies two percentage factors, then divides out their 100-based scale. The
 * passive factor comes from InfinityTapEfficiencyBoost, and the active factor comes from
 * TapEfficiencyBoost while its activation is still running. The OnFirst methods attach user
 * records created later to the data objects already held, so the lists and properties see them
 * without another Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

using Compound;
using Table;
using User;

/// <summary>
/// TapXXXProcessor中继承通用的部分
/// </summary>
public class TapSkillProcessor
{
    /// <summary>
    /// Set only by Init; ResourceGenerator, UserResourceGenerator and all income and cost methods
    /// read through it, so none of them work before Init runs.
    /// </summary>
    public ResourceGeneratorData ResourceGeneratorData { get; private set; }

    /// <summary>
    /// Active skills, also held in ActiveSkillDataList; of these, only TapEfficiencyBoost feeds
    /// income, through ActiveIncomeFactorDelta.
    /// </summary>
    public TapSkillData AutoPlay { get; private set; }
    public TapSkillData TapCountBoost { get; private set; }
    public TapSkillData TapEfficiencyBoost { get; private set; }

    /// <summary>
    /// 这玩意只在活动里面有用
    /// </summary>
    public List<TapSkillData> ActiveSkillDataList { get; private set; }

    /// <summary>
    /// Passive skills, also held in PassiveSkillDataList; InfinityTapEfficiencyBoost sets
    /// TabPassiveFactor, and InfinityCooltimeEfficiencyBoost's value is handed to CreateEvent in
    /// SkillActive.
    /// </summary>
    public TapSkillData InfinityAutoPlay { get; private set; }
    public TapSkillData InfinityTapEfficiencyBoost { get; private set; }
    public TapSkillData InfinityCooltimeEfficiencyBoost { get; private set; }

    /// <summary>
    /// 这玩意只在永久里面有用
    /// </summary>
    public List<TapSkillData> PassiveSkillDataList { get; private set; }

    public void Init(UserManager userManager)
    {
        ResourceGeneratorData = userManager.GetTapResourceGeneratorData();

        // Ids 1 to 3 become the active skills and 4 to 6 the passive ones; the lists built below
        // hold these same object references, so a change made through a property is seen through
        // the list and the other way round.
        AutoPlay = userManager.GetTapSkillData(1);
        TapCountBoost = userManager.GetTapSkillData(2);
        TapEfficiencyBoost = userManager.GetTapSkillData(3);
        InfinityAutoPlay = userManager.GetTapSkillData(4);
        InfinityTapEfficiencyBoost = userManager.GetTapSkillData(5);
        InfinityCooltimeEfficiencyBoost = userManager.GetTapSkillData(6);

        ActiveSkillDataList = new List<TapSkillData>() { AutoPlay, TapCountBoost, TapEfficiencyBoost };
        PassiveSkillDataList = new List<TapSkillData>() { InfinityAutoPlay, InfinityTapEfficiencyBoost, InfinityCooltimeEfficiencyBoost };
    }

    public ResourceGenerator ResourceGenerator
    {
        get
        {
            return ResourceGeneratorData.ResourceGenerator;
        }
    }

    /// <summary>
    /// Null until the player's first upgrade; the parameterless methods below check for that and
    /// fall back to zero income, the table Cost, or level 0.
    /// </summary>
    public UserResourceGenerator UserResourceGenerator
    {
        get
        {
            return ResourceGeneratorData.UserResourceGenerator;
        }
    }

    /// <summary>
    /// Income at the player's current level and double-income level, or zero when no generator
    /// record exists yet.
    /// </summary>
    public BigInteger GetIncome()
    {
        if (UserResourceGenerator != null)
        {
            return GetIncome(UserResourceGenerator.Level, UserResourceGenerator.DoubleIncomeLevel);
        }
        else
        {
            return BigInteger.Zero;
        }
    }

    public BigInteger GetIncome_10()
    {
        if (UserResourceGenerator != null)
        {
            return GetIncome_10(UserResourceGenerator.Level, UserResourceGenerator.DoubleIncomeLevel);
        }
        else
        {
            return BigInteger.Zero;
        }
    }

    public BigInteger GetIncome_100()
    {
        if (UserResourceGenerator != null)
        {
            return GetIncome_100(UserResourceGenerator.Level, UserResourceGenerator.DoubleIncomeLevel);
        }
        else
        {
            return BigInteger.Zero;
        }
    }

    public BigInteger GetIncomeWithoutActiveFactor()
    {
        if (UserResourceGenerator != null)
        {
            return GetIncomeWithoutActiveFactor(UserResourceGenerator.Level, UserResourceGenerator.DoubleIncomeLevel);
        }
        else
        {
            return BigInteger.Zero;
        }
    }

    public BigInteger GetUpgradeCost()
    {
        if (UserResourceGenerator != null)
        {
            return GetUpgradeCost(UserResourceGenerator.Level);
        }
        else
        {
            // Without a user record the base Cost from the table is returned.
            return ResourceGenerator.Cost;
        }
    }

    public BigInteger GetUpgradeCost_10()
    {
        if (UserResourceGenerator != null)
        {
            return GetUpgradeCost_10(UserResourceGenerator.Level);
        }
        else
        {
            return ResourceGenerator.Cost;
        }
    }

    public BigInteger GetUpgradeCost_100()
    {
        if (UserResourceGenerator != null)
        {
            return GetUpgradeCost_100(UserResourceGenerator.Level);
        }
        else
        {
            return ResourceGenerator.Cost;
        }
    }

    public BigInteger GetIncome(int level, int doubleIncomeLevel)
    {
        // Both factors are percentages on a base of 100, so their product carries a scale of
        // 10000; e.g. base income 500, passive 120 and active 150 give 500 * 18000 / 10000 = 900.
        // BigInteger division truncates.
        return (ResourceGeneratorData.GetIncome(level, doubleIncomeLevel) * (TabPassiveFactor * TabActiveFactor)) / 10000;
    }

    public BigInteger GetIncome_10(int level, int doubleIncomeLevel)
    {
        // Sums per-level income over ten consecutive levels starting at level; e.g. level 5 covers
        // 5 through 14, and each call rereads both factors.
        BigInteger ret = 0;

        ret += GetIncome(level + 0, doubleIncomeLevel);
        ret += GetIncome(level + 1, doubleIncomeLevel);
        ret += GetIncome(level + 2, doubleIncomeLevel);
        ret += GetIncome(level + 3, doubleIncomeLevel);
        ret += GetIncome(level + 4, doubleIncomeLevel);
        ret += GetIncome(level + 5, doubleIncomeLevel);
        ret += GetIncome(level + 6, doubleIncomeLevel);
        ret += GetIncome(level + 7, doubleIncomeLevel);
        ret += GetIncome(level + 8, doubleIncomeLevel);
        ret += GetIncome(level + 9, doubleIncomeLevel);

        return ret;
    }

    public BigInteger GetIncome_100(int level, int doubleIncomeLevel)
    {
        // Ten blocks of ten levels, so level 5 covers 5 through 104.
        BigInteger ret = 0;

        ret += GetIncome_10(level + 0, doubleIncomeLevel);
        ret += GetIncome_10(level + 10, doubleIncomeLevel);
        ret += GetIncome_10(level + 20, doubleIncomeLevel);
        ret += GetIncome_10(level + 30, doubleIncomeLevel);
        ret += GetIncome_10(level + 40, doubleIncomeLevel);
        ret += GetIncome_10(level + 50, doubleIncomeLevel);
        ret += GetIncome_10(level + 60, doubleIncomeLevel);
        ret += GetIncome_10(level + 70, doubleIncomeLevel);
        ret += GetIncome_10(level + 80, doubleIncomeLevel);
        ret += GetIncome_10(level + 90, doubleIncomeLevel);

        return ret;
    }

    public BigInteger GetIncomeWithoutActiveFactor(int level, int doubleIncomeLevel)
    { // 로딩 시 전체 시간 재계산을 위함.
        // Only the passive factor applies, so the scale is 100; with base 500 and passive 120 this
        // gives 600, against 900 from GetIncome while an active factor of 150 runs.
        return (ResourceGeneratorData.GetIncome(level, doubleIncomeLevel) * TabPassiveFactor) / 100;
    }

    public BigInteger GetUpgradeIncomeDelta()
    {
        return ResourceGeneratorData.GetUpgradeIncomeDelta();
    }

    public BigInteger GetUpgradeCost(int level)
    {
        return ResourceGeneratorData.GetUpgradeCost(level);
    }

    public BigInteger GetUpgradeCost_10(int level)
    {
        // Summed cost of ten single upgrades, from level through level + 9, each priced by
        // ResourceGeneratorData.
        BigInteger ret = 0;

        ret += GetUpgradeCost(level + 0);
        ret += GetUpgradeCost(level + 1);
        ret += GetUpgradeCost(level + 2);
        ret += GetUpgradeCost(level + 3);
        ret += GetUpgradeCost(level + 4);
        ret += GetUpgradeCost(level + 5);
        ret += GetUpgradeCost(level + 6);
        ret += GetUpgradeCost(level + 7);
        ret += GetUpgradeCost(level + 8);
        ret += GetUpgradeCost(level + 9);

        return ret;
    }

    public BigInteger GetUpgradeCost_100(int level)
    {
        // Ten blocks of ten, so level 1 sums the costs of levels 1 through 100.
        BigInteger ret = 0;

        ret += GetUpgradeCost_10(level + 0);
        ret += GetUpgradeCost_10(level + 10);
        ret += GetUpgradeCost_10(level + 20);
        ret += GetUpgradeCost_10(level + 30);
        ret += GetUpgradeCost_10(level + 40);
        ret += GetUpgradeCost_10(level + 50);
        ret += GetUpgradeCost_10(level + 60);
        ret += GetUpgradeCost_10(level + 70);
        ret += GetUpgradeCost_10(level + 80);
        ret += GetUpgradeCost_10(level + 90);

        return ret;
    }

    public int TapGeneratorLevel
    {
        get
        {
            if (UserResourceGenerator != null)
            {
                return UserResourceGenerator.Level;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 100% + %값이라서 이런 식이 되어지는 것.. 운영상 음수는 있을 수가 없음, Process클래스에서 처리책임 가짐.
    /// </summary>
    private int TabActiveFactor
    {
        get
        {
            // E.g. a delta of 50 gives 150, which GetIncome turns into a 1.5x multiplier.
            return 100 + ActiveIncomeFactorDelta;
        }
    }

    public int ActiveIncomeFactorDelta
    {
        get
        { // 수동 터치 효율 보강값 
            // The boost counts only while an activation record exists and its finish time is still
            // after UserManager.Now; otherwise the delta is 0 and the active factor stays at 100.
            UserTapSkillActiveHistory history = TapEfficiencyBoost.UserSkillActiveHistory;
            if (history != null && UserManager.Now < history.ActivateFinishTime)
            {
                return TapEfficiencyBoost.GetValue();
            }
            return 0;
        }
    }

    /// <summary>
    /// 100% + %값이라서 이런 식이 되어지는 것.. 운영상 음수는 있을 수가 없음, Process클래스에서 처리책임 가짐.
    /// </summary>
    private int TabPassiveFactor
    {
        get
        {
            // Unlike the active factor, no time check applies: the passive boost's value always
            // counts.
            return 100 + InfinityTapEfficiencyBoost.GetValue();
        }
    }

    public bool ReadyDoubleBonus()
    {
        return ResourceGeneratorData.ReadyDoubleIncomeBonus();
    }

    public void OnFirstUpgradeTapResourceGenerator(UserResourceGenerator user)
    {
        // Stores the new record on the shared data object, after which UserResourceGenerator is no
        // longer null and income and cost use the real level.
        ResourceGeneratorData.UserResourceGenerator = user;
    }

    public void OnFirstUpgradeTapSkill(UserTapSkill user)
    {
        // Both lists are scanned, so the record is attached to whichever skill carries its
        // SkillId, active or passive; a list with no match is left unchanged.
        foreach (var _item in ActiveSkillDataList)
        {
            if (_item.Skill.SkillId == user.SkillId)
            {
                _item.UserSkill = user;
            }
        }
        foreach (var _item in PassiveSkillDataList)
        {
            if (_item.Skill.SkillId == user.SkillId)
            {
                _item.UserSkill = user;
            }
        }
    }

    public void OnFirstActiveSkill(UserTapSkillActiveHistory user)
    {
        // Only active skills keep activation history, which ActiveIncomeFactorDelta then reads.
        foreach (var _item in ActiveSkillDataList)
        {
            if (_item.Skill.SkillId == user.SkillId)
            {
                _item.UserSkillActiveHistory = user;
            }
        }
    }

    public List<SkillEffectEvent> SkillActive(int skillId, DateTime now)
    {
        // Only active skills can be started; the passive cooldown boost value is passed to
        // CreateEvent along with the time.
        TapSkillData data = ActiveSkillDataList.FirstOrDefault(s => s.Skill.SkillId == skillId);
        return data.CreateEvent(now, InfinityCooltimeEfficiencyBoost.GetValue());
    }

    public void ResetTapSkillActiveHistory()
    {
        // Clears every active skill's activation record, which drops ActiveIncomeFactorDelta to 0
        // until OnFirstActiveSkill attaches a new one.
        ActiveSkillDataList.ForEach(e => { e.UserSkillActiveHistory = null; });
    }
}
