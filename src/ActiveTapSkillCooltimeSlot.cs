/*
 * Shows one active tap skill in one of four states: locked with its unlock level, ready, active
 * with time left, or cooling down with time left and a fill ratio.
 * ApplyActiveTapSkillCooltimeSlotData picks the state from the Now stored in the slot data. Update
 * recomputes only the active fill ratio, every frame, from UserManager.Now.
 */
using System;
using Table;
using UnityEngine;

public class ActiveTapSkillCooltimeSlot : SceneUnitySlot<ActiveTapSkillCooltimeSlotData, ActiveTapSkillCooltimeSlot>
{
	[SerializeField]
	private ActiveTapSkillCooltimeSlotView view;

	protected override void OnSetData(ActiveTapSkillCooltimeSlotData data)
	{
		view.ApplyActiveTapSkillCooltimeSlotData(data);
	}

	private void Update()
	{
		// Update can run before SetData, so both null checks are needed.
		if (data == null)
		{
			return;
		}
		if (data.TapSkillData == null)
		{
			return;
		}
		User.UserTapSkillActiveHistory userSkillActiveHistory = data.TapSkillData.UserSkillActiveHistory;
		if (userSkillActiveHistory != null)
		{
			DateTime now = UserManager.Now;
			TimeSpan timeSpan = userSkillActiveHistory.ActivateFinishTime - now;
			double totalSeconds = timeSpan.TotalSeconds;
			// The fill updates only while the activation is running; once it ends, the last ratio
			// stays until the view is applied again.
			if (totalSeconds > 0.0)
			{
				timeSpan = userSkillActiveHistory.ActivateFinishTime - userSkillActiveHistory.ActivateStartTime;
				// The ratio is remaining time over total active time, so a 30 s activation with 12
				// s left gives 0.4.
				float ratio = (float)(totalSeconds / timeSpan.TotalSeconds);
				view.ApplyProcessingRatio(ratio);
			}
		}
	}
}

public class ActiveTapSkillCooltimeSlotData
{
	public Compound.TapSkillData TapSkillData;

	public DateTime Now;
}

[Serializable]
public class ActiveTapSkillCooltimeSlotView
{
	public GameObject ReadyRoot;

	public GameObject ActiveRoot;

	public UILabel LeftActivationTime;

	public GameObject CooltimeRoot;

	public UILabel LeftCoolTime;

	public GameObject LockedRoot;

	public UILabel UnlockLevel;

	public UISprite ProcessingRatio;

	public UISprite ProcessingRatio_Cooltime;

	public void ApplyActiveTapSkillCooltimeSlotData(ActiveTapSkillCooltimeSlotData data)
	{
		if (data.TapSkillData.UserSkill == null)
		{
			LockedRoot.SetActive(true);
			ReadyRoot.SetActive(false);
			ActiveRoot.SetActive(false);
			CooltimeRoot.SetActive(false);
			UnlockLevel.text = $"Lv.{data.TapSkillData.Skill.RequiredTapGeneratorLevel}";
			return;
		}
		LockedRoot.SetActive(false);
		User.UserTapSkillActiveHistory userSkillActiveHistory = data.TapSkillData.UserSkillActiveHistory;
		if (userSkillActiveHistory == null)
		{
			ReadyRoot.SetActive(true);
			ActiveRoot.SetActive(false);
			CooltimeRoot.SetActive(false);
			return;
		}
		DateTime now = data.Now;
		// The states follow from two time points: active up to ActivateFinishTime, cooling from
		// then up to ActivateReadyTime, and ready after that.
		bool active = DateTime.Compare(now, userSkillActiveHistory.ActivateFinishTime) <= 0;
		bool beforeReady = DateTime.Compare(now, userSkillActiveHistory.ActivateReadyTime) <= 0;
		bool cooling = !active && beforeReady;
		ActiveRoot.SetActive(active);
		CooltimeRoot.SetActive(!active && cooling);
		ReadyRoot.SetActive(!active && !cooling);
		if (active)
		{
			TimeSpan timeSpan = userSkillActiveHistory.ActivateFinishTime - now;
			int seconds = 0;
			int minutes = Math.DivRem((int)timeSpan.TotalSeconds, 60, out seconds);
			LeftActivationTime.text = $"{minutes:00}:{seconds:00}";
			return;
		}
		if (cooling)
		{
			TimeSpan timeSpan = userSkillActiveHistory.ActivateReadyTime - now;
			int seconds = 0;
			int minutes = Math.DivRem((int)timeSpan.TotalSeconds, 60, out seconds);
			LeftCoolTime.text = $"{minutes:00}:{seconds:00}";
			// The full span runs from ActivateStartTime, so it includes the active time: start 0
			// s, finish 30 s, ready 90 s and now 60 s give 30 / 90 ≈ 0.33.
			float ratio = (float)(timeSpan.TotalSeconds / (userSkillActiveHistory.ActivateReadyTime - userSkillActiveHistory.ActivateStartTime).TotalSeconds);
			ApplyProcessingRatio_Cooltime(ratio);
		}
	}

	public void ApplyProcessingRatio(float ratio)
	{
		ProcessingRatio.fillAmount = ratio;
	}

	public void ApplyProcessingRatio_Cooltime(float ratio)
	{
		ProcessingRatio_Cooltime.fillAmount = ratio;
	}
}
