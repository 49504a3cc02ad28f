/*
 * Shows the costume inventory and collection progress and lets the player equip owned costumes.
 * Create passes an init data bundle to Initialize. Initialize wraps each inventory entry in slot
 * data that shares the current costume id, sorts the entries, fills a dynamic grid and writes the
 * capacity and collection labels. Clicking an owned slot opens an equip confirmation; on confirm,
 * the popup stores the new costume, tells the main frame and refreshes every slot so only the new
 * one shows as equipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CostumeManagementPopupInitData
{
	public MainFrameCallback mainFrameCallback;

	public List<Compound.CostumeItemInventoryData> costumeItemInventoryDataList;

	public int currentUserCostumeItemId;

	public int costumeCount;

	public int costumeInventoryCapacity;

	public int collectionCount;

	public int collectionCapacity;
}

[PrefabPath("Prefabs/Logic/CostumeManagementPopup")]
public class CostumeManagementPopup : Popup
{
	[SerializeField]
	private UILabel inventoryCapacity;

	[SerializeField]
	private UIGrid inventoryGrid;

	[SerializeField]
	private UIProgressBar collectionProgressBar;

	[SerializeField]
	private UILabel collectionCount;

	[SerializeField]
	private UILabel collectionPercent;

	private MainFrameCallback mainFrameCallback;

	private List<CostumeInventorySlotData> costumeInventorySlotDataList;

	private SceneUnityDynamicSlot<CostumeInventorySlotData, CostumeInventorySlot>.Grid costumeInventorySlotGrid;

	public static CostumeManagementPopup Create(CostumeManagementPopupInitData initData)
	{
		CostumeManagementPopup costumeManagementPopup = Popup.CreatePopup<CostumeManagementPopup>();
		costumeManagementPopup.Initialize(initData);
		return costumeManagementPopup;
	}

	private void Initialize(CostumeManagementPopupInitData initData)
	{
		mainFrameCallback = initData.mainFrameCallback;
		costumeInventorySlotDataList = CreateCostumeInventorySlotDataList(initData.costumeItemInventoryDataList, initData.currentUserCostumeItemId);
		// Sorting before ApplyList is what puts the slots into the grid in this order.
		costumeInventorySlotDataList.Sort(CompareCostumeInventorySlotData);
		costumeInventorySlotGrid = new SceneUnityDynamicSlot<CostumeInventorySlotData, CostumeInventorySlot>.Grid((CostumeInventorySlotData data) => CreateCostumeInventorySlot(data), delegate(CostumeInventorySlot slot)
		{
			DestroyCostumeInventorySlot(slot);
		});
		costumeInventorySlotGrid.ApplyList(costumeInventorySlotDataList);
		inventoryCapacity.text = $"{initData.costumeCount}/{initData.costumeInventoryCapacity}";
		// For example, 3 of 12 collected gives 0.25 on the bar and "25.0" as the percent.
		float collectionRatio = collectionProgressBar.value = (float)initData.collectionCount / (float)initData.collectionCapacity;
		collectionCount.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000042), initData.collectionCount, initData.collectionCapacity);
		collectionPercent.text = $"{collectionRatio * 100f:0.0}";
	}

	protected override void OnOpen()
	{
	}

	protected override void OnClose()
	{
	}

	private List<CostumeInventorySlotData> CreateCostumeInventorySlotDataList(List<Compound.CostumeItemInventoryData> costumeItemInventoryDataList, int currentUserCostumeItemId)
	{
		return costumeItemInventoryDataList.ConvertAll((Compound.CostumeItemInventoryData d) => new CostumeInventorySlotData
		{
			CostumeInventoryData = d,
			CurrentUserCostumeItemId = currentUserCostumeItemId
		});
	}

	/// <summary>
	/// Orders slots by collection id, then by item id within a collection; equal pairs return 0.
	/// </summary>
	private int CompareCostumeInventorySlotData(CostumeInventorySlotData l, CostumeInventorySlotData r)
	{
		int costumeCollectionId = l.CostumeInventoryData.CostumeItem.CostumeCollectionId;
		int costumeCollectionId2 = r.CostumeInventoryData.CostumeItem.CostumeCollectionId;
		int collectionOrder = costumeCollectionId.CompareTo(costumeCollectionId2);
		if (collectionOrder != 0)
		{
			return collectionOrder;
		}
		int costumeItemId = l.CostumeInventoryData.CostumeItem.CostumeItemId;
		int costumeItemId2 = r.CostumeInventoryData.CostumeItem.CostumeItemId;
		int itemOrder = costumeItemId.CompareTo(costumeItemId2);
		if (itemOrder != 0)
		{
			return itemOrder;
		}
		return 0;
	}

	private CostumeInventorySlot CreateCostumeInventorySlot(CostumeInventorySlotData data)
	{
		CostumeInventorySlot costumeInventorySlot = GenericPrefab.Instantiate<CostumeInventorySlot>();
		// The click callback is passed in along with the data, and the slot is parented to the
		// grid afterwards.
		costumeInventorySlot.SetData(data, delegate(CostumeInventorySlot slot, CostumeInventorySlotData data2)
		{
			OnClickCostumeInventorySlot(slot, data2);
		});
		costumeInventorySlot.transform.SetParentEx(inventoryGrid.transform);
		return costumeInventorySlot;
	}

	private void DestroyCostumeInventorySlot(CostumeInventorySlot slot)
	{
		UnityEngine.Object.Destroy(slot.gameObject);
	}

	private void OnClickCostumeInventorySlot(CostumeInventorySlot slot, CostumeInventorySlotData data)
	{
		// Clicks on unowned costumes are ignored.
		if (data.Enabled)
		{
			popupTrack.Show(EquipCostumePopup.Create(data, delegate
			{
				// This body runs only when the equip popup calls back.
				UserManager.Inst.SetCurrentUserCostumeId(data.CostumeInventoryData.UserCostumeItem.UserCostumeItemId);
				mainFrameCallback.ChangeCostume(data.CostumeInventoryData.CostumeItem);
				// Every slot data gets the new id so that Equiped is true only for the chosen
				// item; without the InvalidateData pass below, the slots would keep showing the
				// old marker.
				costumeInventorySlotDataList.ForEach(delegate(CostumeInventorySlotData d)
				{
					d.CurrentUserCostumeItemId = data.CostumeInventoryData.UserCostumeItem.UserCostumeItemId;
				});
				costumeInventorySlotGrid.ForEach(delegate(CostumeInventorySlot s)
				{
					s.InvalidateData();
				});
			}));
		}
	}

	private void OnClosePopup()
	{
		UIPopupInOutScale component = base.gameObject.GetComponent<UIPopupInOutScale>();
		// Without UIPopupInOutScale on this object, a close request does nothing.
		if (null != component)
		{
			component.ClosePopup(delegate
			{
				Close();
			});
		}
	}

	public void OnUIEventClosePopup()
	{
		OnClosePopup();
	}
}
