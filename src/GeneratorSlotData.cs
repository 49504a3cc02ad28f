/*
 * Holds one generator row's display data: the generator record, preformatted strings and cached
 * upgrade costs for 1, 10 and 100 levels, plus the click callbacks the slot invokes.
 * UpdateCahsedData recomputes the strings and costs from the generator. It must be called again
 * after the generator's level changes, because the slot and view read only these cached values.
 */
using Compound;
using DefineStruct;
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

public class GeneratorSlotData
{
    public ResourceGeneratorData GeneratorData;

    public string IncomeString = string.Empty;
    public string UpgradeCostString = string.Empty;
    public string UpgradeCostString_10 = string.Empty;
    public string UpgradeCostString_100 = string.Empty;
    public string UpgradeIncomeDeltaString = string.Empty;

    /// <summary>
    /// ApplyState compares these against the resource on every change; they stay zero until
    /// UpdateCahsedData runs with a generator set.
    /// </summary>
    public BigInteger UpgradeCostCashed = BigInteger.Zero;
    public BigInteger UpgradeCostCashed_10 = BigInteger.Zero;
    public BigInteger UpgradeCostCashed_100 = BigInteger.Zero;

    public System.Action<GeneratorSlot, GeneratorSlotData> OnClickUpgrade;
    public System.Action<GeneratorSlot, GeneratorSlotData> OnClickUpgrade_10;
    public System.Action<GeneratorSlot, GeneratorSlotData> OnClickUpgrade_100;
    public System.Action<GeneratorSlot, GeneratorSlotData> OnClickDoubleBonus;

    public void UpdateCahsedData()
    {
        // Without a generator, all cached values are left as they were.
        if (this.GeneratorData != null)
        {
            this.IncomeString = this.GeneratorData.GetIncome().ToUIString();
            this.UpgradeCostString = this.GeneratorData.GetUpgradeCost().ToUIString();
            this.UpgradeCostString_10 = this.GeneratorData.GetUpgradeCost_10().ToUIString();
            this.UpgradeCostString_100 = this.GeneratorData.GetUpgradeCost_100().ToUIString();
            this.UpgradeIncomeDeltaString = this.GeneratorData.GetUpgradeIncomeDelta().ToUIString();

            this.UpgradeCostCashed = this.GeneratorData.GetUpgradeCost();
            this.UpgradeCostCashed_10 = this.GeneratorData.GetUpgradeCost_10();
            this.UpgradeCostCashed_100 = this.GeneratorData.GetUpgradeCost_100();
        }
    }
}
