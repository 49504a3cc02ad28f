/*
 * Shows the state of an ad-based skill recharge: a locked overlay, a ready state, or a cooldown
 * countdown worked out from the snapshot time held in the slot data.
 */
using System;
using Table;
using UnityEngine;

public class ActiveTapSkillCooltimeRechargeSlot : SceneUnitySlot<ActiveTapSkillCooltimeRechargeSlotData, ActiveTapSkillCooltimeRechargeSlot>
{
	[SerializeField]
	private ActiveTapSkillCooltimeRechargeSlotView view;

	protected override void OnSetData(ActiveTapSkillCooltimeRechargeSlotData data)
	{
		view.ApplyActiveTapSkillCooltimeRechargeSlotData(data);
	}
}

public class ActiveTapSkillCooltimeRechargeSlotData
{
	public Compound.AdRechargeSkillHistoryData AdRechargeSkillHistoryData;

	public DateTime Now;

	public bool Locked;
}

[Serializable]
public class ActiveTapSkillCooltimeRechargeSlotView
{
	public GameObject ReadyRoot;

	public GameObject CooltimeRoot;

	public UILabel LeftCoolTime;

	public GameObject Locked;

	public void ApplyActiveTapSkillCooltimeRechargeSlotData(ActiveTapSkillCooltimeRechargeSlotData data)
	{
		User.UserAdRechargeSkillHistory userAdRechargeSkillHistory = data.AdRechargeSkillHistoryData.UserAdRechargeSkillHistory;
		// A locked slot still shows the ready root, with the lock overlay on top of it.
		if (data.Locked)
		{
			ReadyRoot.SetActive(true);
			CooltimeRoot.SetActive(false);
			Locked.SetActive(true);
			return;
		}
		Locked.SetActive(false);
		if (userAdRechargeSkillHistory == null)
		{
			ReadyRoot.SetActive(true);
			CooltimeRoot.SetActive(false);
			return;
		}
		DateTime now = data.Now;
		// Cooling lasts while now is at or before ActivateReadyTime.
		bool cooling = DateTime.Compare(now, userAdRechargeSkillHistory.ActivateReadyTime) <= 0;
		ReadyRoot.SetActive(!cooling);
		CooltimeRoot.SetActive(cooling);
		if (cooling)
		{
			TimeSpan timeSpan = userAdRechargeSkillHistory.ActivateReadyTime - now;
			int seconds = 0;
			// Whole seconds left are split into minutes and seconds: 125 s gives DivRem(125, 60) =
			// 2 remainder 5, shown as "02:05".
			int minutes = Math.DivRem((int)timeSpan.TotalSeconds, 60, out seconds);
			LeftCoolTime.text = $"{minutes:00}:{seconds:00}";
		}
	}
}
