/*
 * Builds and shows the achievement list popup and handles reward claims. Create instantiates the
 * popup. Initialize turns the user's achievement data into slot data, and each entry carries its
 * current progress value and a reward callback back into this popup; it then fills a dynamic grid
 * that creates and destroys the slot objects. A reward click records the claimed achievement, asks
 * UserManager for the reward, stores the updated user record, redraws that slot and notifies the
 * main frame. Claimed achievements build up in completeList, which is handed to onClose when the
 * popup closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[PrefabPath("Prefabs/Logic/AchievementPopup")]
public class AchievementPopup : Popup
{
	[SerializeField]
	private UIGrid achievementUIGrid;

	private SceneUnityDynamicSlot<AchievementSlotData, AchievementSlot>.Grid achievementGrid;

	private UserManager userManager;

	private MainFrameCallback mainframeCallback;

	private Action<List<Table.Achievement>> onClose;

	/// <summary>
	/// Collects every achievement claimed while this popup is open, in click order, and this same
	/// list instance is passed to onClose.
	/// </summary>
	private List<Table.Achievement> completeList = new List<Table.Achievement>();

	public static AchievementPopup Create(MainFrameCallback mainframeCallback, UserManager userManager, Action<List<Table.Achievement>> onClose)
	{
		AchievementPopup achievementPopup = Popup.CreatePopup<AchievementPopup>();
		achievementPopup.Initialize(mainframeCallback, userManager, onClose);
		return achievementPopup;
	}

	private void Initialize(MainFrameCallback mainframeCallback, UserManager userManager, Action<List<Table.Achievement>> onClose)
	{
		this.mainframeCallback = mainframeCallback;
		this.userManager = userManager;
		this.onClose = onClose;
		// Progress is read once here, so each slot shows the value from the moment the popup
		// opened.
		List<AchievementSlotData> slotDataList = CreateAchievementSlotDataList(userManager.GetAchievementDataList(), userManager);
		achievementGrid = new SceneUnityDynamicSlot<AchievementSlotData, AchievementSlot>.Grid((AchievementSlotData data) => CreateAchievementSlot(data), delegate(AchievementSlot slot)
		{
			DestroyAchievementSlot(slot);
		});
		achievementGrid.ApplyList(slotDataList);
	}

	private List<AchievementSlotData> CreateAchievementSlotDataList(List<Compound.AchievementData> dataList, UserManager userManager)
	{
		return dataList.ConvertAll((Compound.AchievementData d) => new AchievementSlotData
		{
			AchievementData = d,
			CurrentCondition = userManager.GetCondition(d.GetCurrentAchievement().Condition.ConditionType, d.GetCurrentAchievement().Condition.Key),
			OnClickReward = delegate(AchievementSlot slot, AchievementSlotData data)
			{
				OnClickAchievementSlotReward(slot, data);
			}
		});
	}

	private AchievementSlot CreateAchievementSlot(AchievementSlotData data)
	{
		AchievementSlot achievementSlot = GenericPrefab.Instantiate<AchievementSlot>();
		achievementSlot.transform.SetParentEx(achievementUIGrid.transform);
		achievementSlot.SetData(data);
		return achievementSlot;
	}

	private void DestroyAchievementSlot(AchievementSlot slot)
	{
		UnityEngine.Object.Destroy(slot.gameObject);
	}

	private void OnClickAchievementSlotReward(AchievementSlot slot, AchievementSlotData data)
	{
		// The achievement is recorded before the reward call, so it is taken from the record
		// before the user record is replaced on the next lines.
		completeList.Add(data.AchievementData.GetCurrentAchievement());
		UserManager.GetRewardAchievementResult getRewardAchievementResult = userManager.GetRewardAchievement(data.AchievementData);
		// Replacing UserAchievement moves the data on to its next state, and InvalidateData then
		// redraws the slot from it.
		data.AchievementData.UserAchievement = getRewardAchievementResult.UserAchievement;
		slot.InvalidateData();
		mainframeCallback.OnChangeIncomeMultiplier();
		mainframeCallback.ProcessApplyGameAssetResult(getRewardAchievementResult.ApplyGameAssetResult);
	}

	protected override void OnOpen()
	{
	}

	protected override void OnClose()
	{
		if (onClose != null)
		{
			onClose(completeList);
		}
	}

	private void OnClosePopup()
	{
		UIPopupInOutScale component = base.gameObject.GetComponent<UIPopupInOutScale>();
		// Without a UIPopupInOutScale on this object, a close request does nothing; with one,
		// Close runs only after its closing animation finishes.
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
