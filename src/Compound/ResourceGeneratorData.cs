/*
 * Computes a resource generator's income, upgrade costs and next levels from its table row, the
 * user's record and two delegates the caller assigns: the costume double-income level and an
 * income multiplier. The parameterless overloads read the user's level and double-income level.
 * Without a user record they fall back to zero income, the table base cost or level 1. The costs
 * for 10 and 100 levels add up the single-level cost over consecutive levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class ResourceGeneratorData
//------------------------------------------------------------------------------
{
    public ResourceGenerator ResourceGenerator;
    public User.UserResourceGenerator UserResourceGenerator;

    public Func<int> GetCostumeDoubleIncomeLevel;
    public Func<BigInteger> GetIncomeMultiplier;

    /// <summary>
    /// 획득량.
    /// </summary>
    public BigInteger GetIncome()
    {
        // A generator the user does not own yet earns nothing.
        if (UserResourceGenerator != null)
            return GetIncome(UserResourceGenerator.Level, UserResourceGenerator.DoubleIncomeLevel);
        else
            return BigInteger.Zero;
    }

    /// <summary>
    /// 업그레이드 비용.
    /// </summary>
    public BigInteger GetUpgradeCost()
    {
        // With no user record the table base cost is the first purchase price; the 10 and 100
        // variants also return only this single base cost in that case.
        if (UserResourceGenerator != null)
            return GetUpgradeCost(UserResourceGenerator.Level);
        else
            return ResourceGenerator.Cost;
    }
    public BigInteger GetUpgradeCost_10()
    {
        if (UserResourceGenerator != null)
            return GetUpgradeCost_10(UserResourceGenerator.Level);
        else
            return ResourceGenerator.Cost;
    }
    public BigInteger GetUpgradeCost_100()
    {
        if (UserResourceGenerator != null)
            return GetUpgradeCost_100(UserResourceGenerator.Level);
        else
            return ResourceGenerator.Cost;
    }

    /// <summary>
    /// 획득량.
    /// </summary>
    public BigInteger GetIncome(int level, int doubleIncomeLevel)
    {
        // Income is base income × 2^(user doublings + costume doublings) × level × multiplier; for
        // example, income 5, level 3, one doubling of each kind and multiplier 1 gives 5 × 4 × 3 =
        // 60.
        BigInteger income = ResourceGenerator.Income * (BigInteger.Pow(2, doubleIncomeLevel + GetCostumeDoubleIncomeLevel()) * (level));

        return income * GetIncomeMultiplier();
    }

    /// <summary>
    /// 업그레이드 비용.
    /// </summary>
    public BigInteger GetUpgradeCost(int level)
    {
        // Cost grows by CostWelfarePercent percent per level above 1, with one integer division at
        // the end; for example, cost 100, percent 110, level 3 gives 100 × 12100 / 10000 = 121.
        return ResourceGenerator.Cost * BigInteger.Pow(ResourceGenerator.CostWelfarePercent, level - 1) / BigInteger.Pow(100, level - 1);
    }

    public BigInteger GetUpgradeCost_10(int level)
    {
        // Adds the single-level costs for levels level through level+9, the price of buying ten
        // levels at once.
        return ((BigInteger)0
            + GetUpgradeCost(level + 0 * 1)
            + GetUpgradeCost(level + 1 * 1)
            + GetUpgradeCost(level + 2 * 1)
            + GetUpgradeCost(level + 3 * 1)
            + GetUpgradeCost(level + 4 * 1)
            + GetUpgradeCost(level + 5 * 1)
            + GetUpgradeCost(level + 6 * 1)
            + GetUpgradeCost(level + 7 * 1)
            + GetUpgradeCost(level + 8 * 1)
            + GetUpgradeCost(level + 9));
    }

    public BigInteger GetUpgradeCost_100(int level)
    {
        // Adds ten blocks of ten starting at level, level+10 … level+90, which covers levels level
        // through level+99.
        return ((BigInteger)0
        + GetUpgradeCost_10(level + 0 * 10)
        + GetUpgradeCost_10(level + 1 * 10)
        + GetUpgradeCost_10(level + 2 * 10)
        + GetUpgradeCost_10(level + 3 * 10)
        + GetUpgradeCost_10(level + 4 * 10)
        + GetUpgradeCost_10(level + 5 * 10)
        + GetUpgradeCost_10(level + 6 * 10)
        + GetUpgradeCost_10(level + 7 * 10)
        + GetUpgradeCost_10(level + 8 * 10)
        + GetUpgradeCost_10(level + 9 * 10));

    }

    /// <summary>
    /// 레벨업 시 획득량 변화분.
    /// </summary>
    public BigInteger GetUpgradeIncomeDelta()
    {
        // Subtracts current income from next-level income; with no record GetIncome() is zero, so
        // the delta is the level-1 income, which still includes the costume doublings and the
        // multiplier.
        return ((UserResourceGenerator == null
            ? GetIncome(1, 0)
            : GetIncome(UserResourceGenerator.Level + 1, UserResourceGenerator.DoubleIncomeLevel)) - GetIncome());
    }

    /// <summary>
    /// 수익 2배 준비됐으면 true.
    /// </summary>
    public bool ReadyDoubleIncomeBonus()
    {
        // Integer division grants one bonus per IncomeDoubleIntervalLevel levels; for example,
        // with interval 25 and level 60, 60/25 = 2, so a bonus is ready while DoubleIncomeLevel is
        // 0 or 1. A user record and a nonzero interval are required.
        if (UserResourceGenerator.DoubleIncomeLevel < UserResourceGenerator.Level / ResourceGenerator.IncomeDoubleIntervalLevel)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 레벨업시 다음 레벨.
    /// </summary>
    public int GetNextLevel()
    {
        return UserResourceGenerator == null ? 1 : UserResourceGenerator.Level + 1;
    }

    /// <summary>
    /// Without a user record the next level is 1 no matter the step size.
    /// </summary>
    public int GetNextLevel_10()
    {
        return UserResourceGenerator == null ? 1 : UserResourceGenerator.Level + 10;
    }

    public int GetNextLevel_100()
    {
        return UserResourceGenerator == null ? 1 : UserResourceGenerator.Level + 100;
    }

    /// <summary>
    /// 수익 2배 다음 레벨.
    /// </summary>
    public int GetNextDoubleIncomeLevel()
    {
        // Returns 0 when the user has no record for this generator.
        return UserResourceGenerator == null ? 0 : UserResourceGenerator.DoubleIncomeLevel + 1;
    }
}
}
