/*
 * Holds one costume shop entry, its buy callback and display values computed from it ahead of
 * time.
 */
using System;
using System.Numerics;
using DefineStruct;

public class CostumeSlotData
{
	public Compound.CostumeItemShopData CostumeItemData;
	
	public Action<CostumeSlot, CostumeSlotData> OnClickBuy;
	
	public BigInteger CostCashed { get; private set; }
	public string UpgradeCostString { get; private set; }
	public string DescCashed { get; private set; }
	public int CostumeSeriesCountCashed { get; private set; }
	
	/// <summary>
	/// Must run after CostumeItemData is set and before the view reads the cached properties, or
	/// they stay at their defaults.
	/// </summary>
	public void UpdateCashedData()
	{
		CostCashed = CostumeItemData.GetCost();
		UpgradeCostString = CostCashed.ToUIString();
		
		DescCashed = CostumeItemData.CreateDescString();
		
		CostumeSeriesCountCashed = CostumeItemData.GetCostumeSeriesCount(CostumeItemData.CostumeItemShop.CostumeCollectionId);
	}
}
