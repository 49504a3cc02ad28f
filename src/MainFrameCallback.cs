/*
 * Callbacks a host implements so game code can report tap skill results, skill effect cleanup,
 * costume changes, resource and income changes and applied game asset results, and can ask for a
 * rewarded ad. The ad request takes separate complete and skip actions. Four AddStatusNoti
 * overloads post a status notice with an icon and message, optionally adding a color, a finish
 * time or a game condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface MainFrameCallback
{
	PopupTrack GetPopupTrack();

	void OnActiveTapSkill(UserManager.ActiveTapSkillResult ret);

	void OnPassiveTapSkill(List<Compound.SkillEffectEvent> eventList);

	void ClearSkillEffectEvent(DateTime now);

	void CleanUpPassiveSkillEffectEvnet(int skillId);

	void ChangeCostume(Table.CostumeItem costumeItem);

	void OnChangeResource();

	void OnChangeIncome();

	void OnChangeIncomeMultiplier();

	void ProcessApplyGameAssetResult(UserManager.ApplyGameAssetResult result);

	void ShowRewardedAd(Action complete, Action skip);

	void AddStatusNoti(StatusNotiSlotIconType iconType, string message);

	void AddStatusNoti(StatusNotiSlotIconType iconType, string message, Color color);

	void AddStatusNoti(StatusNotiSlotIconType iconType, string message, DateTime notiFinish);

	void AddStatusNoti(StatusNotiSlotIconType iconType, string message, DefineStruct.GameCondition gameCondition);
}
