/*
 * Drives a tap-skill screen. A frame component builds slot data from the user manager's tap skill
 * processor and hands it to the cooldown, recharge, generator, active and passive skill slots.
 * Initialize must run first: it stores the main frame callback, and the resource and tick
 * refreshers return early until that callback is set. Click handlers call the user manager to
 * upgrade, activate or purchase. They then refresh the generator's cached strings, invalidate the
 * affected slots so they redraw, and report results and resource and income changes through the
 * main frame callback. The generator slot's data class caches formatted numbers, and its view
 * class writes them onto labels.
 */
using DefineStruct;
using static SGT;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared state between the frame and the generator slot: the processor to read from, the four
/// click callbacks the frame assigns, and display values that stay stale until UpdateCahsedData
/// runs again.
/// </summary>
public class TapResourceGeneratorSlotData
{
    public TapSkillProcessor TapSkillProcessor;
    /// <summary>
    /// Assigned by CreateTapGeneratorSlotData; each receives the slot and this data so the handler
    /// can refresh the cache and redraw that slot.
    /// </summary>
    public Action<TapResourceGeneratorSlot, TapResourceGeneratorSlotData> OnClickUpgrade;
    public Action<TapResourceGeneratorSlot, TapResourceGeneratorSlotData> OnClickUpgrade_10;
    public Action<TapResourceGeneratorSlot, TapResourceGeneratorSlotData> OnClickUpgrade_100;
    public Action<TapResourceGeneratorSlot, TapResourceGeneratorSlotData> OnClickDoubleBonus;

    /// <summary>
    /// Formatted with ToUIString; these stay empty until the first refresh.
    /// </summary>
    public string IncomeString = string.Empty;
    public string UpgradeCostString = string.Empty;
    public string UpgradeCostString_10 = string.Empty;
    public string UpgradeCostString_100 = string.Empty;
    public string UpgradeIncomeDeltaString = string.Empty;

    /// <summary>
    /// Raw BigInteger counterparts of the three cost strings, filled in the same refresh; they stay
    /// zero until then.
    /// </summary>
    public System.Numerics.BigInteger UpgradeCostCashed = 0;
    public System.Numerics.BigInteger UpgradeCostCashed_10 = 0;
    public System.Numerics.BigInteger UpgradeCostCashed_100 = 0;

    /// <summary>
    /// Recomputes every cached string and cost from the processor, calling each cost getter twice:
    /// once for the string and once for the raw value. With no processor, the fields keep their
    /// earlier values, which at construction are empty strings and zero. Callers must run this
    /// before InvalidateData, or the slot redraws the old numbers.
    /// </summary>
    public void UpdateCahsedData()
    {
        if (this.TapSkillProcessor != null)
        {

            IncomeString = this.TapSkillProcessor.GetIncomeWithoutActiveFactor().ToUIString();
            UpgradeCostString = this.TapSkillProcessor.GetUpgradeCost().ToUIString();
            UpgradeCostString_10 = this.TapSkillProcessor.GetUpgradeCost_10().ToUIString();
            UpgradeCostString_100 = this.TapSkillProcessor.GetUpgradeCost_100().ToUIString();
            UpgradeIncomeDeltaString = this.TapSkillProcessor.GetUpgradeIncomeDelta().ToUIString();

            UpgradeCostCashed = TapSkillProcessor.GetUpgradeCost();
            UpgradeCostCashed_10 = TapSkillProcessor.GetUpgradeCost_10();
            UpgradeCostCashed_100 = TapSkillProcessor.GetUpgradeCost_100();
        }
    }

}

/// <summary>
/// Serializable holder for the generator slot's widgets; the label lists let one value be written
/// to several labels at once.
/// </summary>
[Serializable]
public class TapResourceGeneratorSlotView
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Level;
    public UILabel Desc;

    public List<UILabel> UpgradeEffect;
    public List<UILabel> UpgradeCost;
    public List<UILabel> UpgradeCost_10;
    public List<UILabel> UpgradeCost_100;

    public GameObject DoubleBonus;
    public UIProgressBar DoubleBonusProgressBar;

    /// <summary>
    /// Copies cached data onto the widgets. Income and cost text comes from the data object, so it
    /// shows whatever the last UpdateCahsedData produced; icon, name, level and double bonus state
    /// are read live from the processor.
    /// </summary>
    public void ApplyGeneratorSlotData(TapResourceGeneratorSlotData data)
    {
        // The table's generator is always set; only the user's generator, checked further down,
        // is missing until the user owns it.
        Icon.spriteName = data.TapSkillProcessor.ResourceGenerator.IconSpriteName;
        Name.text = data.TapSkillProcessor.ResourceGenerator.Name;

        // The upgrade effect labels show the income gained by the next upgrade, in both the owned
        // and unowned branches.
        string incomeDeltaString = string.Format("+{0} {1}", data.UpgradeIncomeDeltaString, GgUtil.GetSystemString(eSystemStringType.Common_3000020));
        UpgradeEffect.ForEach(l =>
        {
            l.text = incomeDeltaString;
        });

        // Unowned generator: level and description are blanked and costs are shown, then the
        // method returns before the double bonus code, so the bonus object and progress bar keep
        // whatever state they had.
        if (data.TapSkillProcessor.UserResourceGenerator == null)
        {
            Level.text = String.Empty;
            Desc.text = string.Empty;
            string incomeString = data.TapSkillProcessor.ResourceGenerator.Income.ToUIString();

            UpgradeCost.ForEach(l =>
            {
                l.text = data.UpgradeCostString;
            });

            UpgradeCost_10.ForEach(l =>
            {
                l.text = data.UpgradeCostString_10;
            });

            UpgradeCost_100.ForEach(l =>
            {
                l.text = data.UpgradeCostString_100;
            });

            return;
        }

        // Owned branch: the level comes from the user generator, and the description shows the
        // cached current income.
        int level = data.TapSkillProcessor.UserResourceGenerator.Level;
        Level.text = string.Format("Lv.{0}", level);
        Desc.text = string.Format("+{0} {1}", data.IncomeString, GgUtil.GetSystemString(eSystemStringType.Common_3000019));

        UpgradeCost.ForEach(l =>
        {
            l.text = data.UpgradeCostString;
        });

        UpgradeCost_10.ForEach(l =>
        {
            l.text = data.UpgradeCostString_10;
        });

        UpgradeCost_100.ForEach(l =>
        {
            l.text = data.UpgradeCostString_100;
        });

        bool isReadyDoubleBonus = data.TapSkillProcessor.ReadyDoubleBonus();
        DoubleBonus.SetActive(isReadyDoubleBonus);

        // Progress toward the next double bonus is the level's remainder within the interval. At
        // level 23 with interval 10 the remainder is 3 and the bar shows 0.3; at level 30 it drops
        // back to 0. An interval of zero makes Math.DivRem throw DivideByZeroException.
        int doubleIncomeInterval = data.TapSkillProcessor.ResourceGenerator.IncomeDoubleIntervalLevel;
        Math.DivRem(level, doubleIncomeInterval, out int remainder);
        DoubleBonusProgressBar.value = (float)remainder / doubleIncomeInterval;
    }
}

/// <summary>
/// Unity component that owns the slot widgets set in the inspector and routes their clicks to the
/// user manager.
/// </summary>
public class TapSkillFrame : MonoBehaviour
{
    [SerializeField]
    private List<ActiveTapSkillCooltimeSlot> activeTapSkillCooltimeSlotList;
    [SerializeField]
    private ActiveTapSkillCooltimeRechargeSlot activeTapSkillCooltimeRechargeSlot;
    [SerializeField]
    private TapResourceGeneratorSlot tapResourceGeneratorSlot;
    [SerializeField]
    private List<ActiveTapSkillSlot> activeTapSkillSlotList;
    [SerializeField]
    private List<PassiveTapSkillSlot> passiveTapSkillSlotList;

    /// <summary>
    /// Set by Initialize; while it is null, OnChangeResource and OnTick return without doing
    /// anything.
    /// </summary>
    private MainFrameCallback mainFrameCallback;

    public void Initialize(DateTime now, MainFrameCallback tapSkillFrameCallback)
    {
        this.mainFrameCallback = tapSkillFrameCallback;

        UserManager um = UserManager.Inst;
        TapSkillProcessor tapSkillProcessor = um.GetTapSkillProcessor();

        // Data lists are indexed by slot position, so each list needs at least as many entries as
        // its slot list, in the processor's skill order; extra entries are ignored.
        List<ActiveTapSkillCooltimeSlotData> activeTapSkillCooltimeSlotDataList = CreateActiveTapSkillCooltimeSlotDataList(now, tapSkillProcessor);
        for (int i = 0; i < activeTapSkillCooltimeSlotList.Count; i++)
        {
            activeTapSkillCooltimeSlotList[i].SetData(activeTapSkillCooltimeSlotDataList[i], OnClickActiveTapSkillCooltimeSlot, null);
        }

        activeTapSkillCooltimeRechargeSlot.SetData(CreateActiveTapSkillCooltimeRechargeSlotData(now, um), OnClickActiveTapSkillCooltimeRechargeSlot, null);

        // The cooldown and recharge slots get their click handlers as a SetData argument, while
        // the generator, active and passive slots get null there and carry their handlers in their
        // data objects.
        tapResourceGeneratorSlot.SetData(CreateTapGeneratorSlotData(tapSkillProcessor), null, null);

        List<ActiveTapSkillSlotData> activeTapSkillSlotDataList = CreateActiveTapSkillSlotDataList(tapSkillProcessor);
        for (int i = 0; i < activeTapSkillSlotList.Count; i++)
        {
            activeTapSkillSlotList[i].SetData(activeTapSkillSlotDataList[i], null, null);
        }

        List<PassiveTapSkillSlotData> passiveTapSkillSlotDataList = CreatePassiveTapSkillSlotDataList(tapSkillProcessor);
        for (int i = 0; i < passiveTapSkillSlotList.Count; i++)
        {
            passiveTapSkillSlotList[i].SetData(passiveTapSkillSlotDataList[i], null, null);
        }
    }

    /// <summary>
    /// Pushes the current heart and gem amounts and the generator level to every upgrade button:
    /// the generator slot is checked against hearts, and the active and passive skill slots against
    /// gems.
    /// </summary>
    public void OnChangeResource()
    {
        if (mainFrameCallback == null)
        {
            return;
        }

        UserManager um = UserManager.Inst;

        System.Numerics.BigInteger heart = um.GetHeartResource().Amount;
        System.Numerics.BigInteger gem = um.GetGemResource().Amount;
        
        TapSkillProcessor tapSkillProcessor = um.GetTapSkillProcessor();

        int tapGeneratorLevel = tapSkillProcessor.TapGeneratorLevel;

        tapResourceGeneratorSlot.ApplyUpgradeState(heart, tapGeneratorLevel);
        activeTapSkillSlotList.ForEach(slot => slot.ApplyUpgradeState(gem, tapGeneratorLevel));
        passiveTapSkillSlotList.ForEach(slot => slot.ApplyUpgradeState(gem, tapGeneratorLevel));
    }

    /// <summary>
    /// Stamps the new time into the recharge slot's data and each cooldown slot's data, then
    /// invalidates them so remaining cooldowns are redrawn against that time.
    /// </summary>
    public void OnTick(DateTime now)
    {
        if (mainFrameCallback == null)
        {
            return;
        }

        activeTapSkillCooltimeRechargeSlot.GetData().Now = now;
        activeTapSkillCooltimeRechargeSlot.InvalidateData();
        activeTapSkillCooltimeSlotList.ForEach(s =>
        {
            s.GetData().Now = now;
            s.InvalidateData();
        });
    }

    public void OnBuyCostumeItem() // 코스튬 아이템을 구입했을 경우 슬롯을 갱신한다.
    {
        tapResourceGeneratorSlot.GetData().UpdateCahsedData();
        tapResourceGeneratorSlot.InvalidateData();
    }

    /// <summary>
    /// Recomputes the generator slot's cached strings and redraws it, the same way as after a
    /// costume purchase.
    /// </summary>
    public void OnChangeIncomeMultiplier()
    {
        tapResourceGeneratorSlot.GetData().UpdateCahsedData();
        tapResourceGeneratorSlot.InvalidateData();
    }

    public void UnlockActiveTapSkillCooltimeRechargeSlot() // 사용자가 특정 수준이 되면 -> 광고를 통해 쿨타임을 리셋하는 버튼을 잠금을 해제한다.
    {
        ActiveTapSkillCooltimeRechargeSlotData data = activeTapSkillCooltimeRechargeSlot.GetData();

        // Only clears the lock; in this class, nothing sets it again except rebuilding the data in
        // Initialize.
        data.Locked = false;
        activeTapSkillCooltimeRechargeSlot.InvalidateData();
    }

    /// <summary>
    /// Wraps every active skill in cooldown slot data stamped with the given time.
    /// </summary>
    private List<ActiveTapSkillCooltimeSlotData> CreateActiveTapSkillCooltimeSlotDataList(DateTime now, TapSkillProcessor tapSkillProcessor)
    {
        //ActiveSkillDataList는 처음 로딩시 유저가 소유하고 있지 않더라도 보여주어야 하기 때문에 
        return tapSkillProcessor.ActiveSkillDataList.ConvertAll(d =>
        {
            ActiveTapSkillCooltimeSlotData data = new ActiveTapSkillCooltimeSlotData()
            {
                TapSkillData = d,
                Now = now
            };

            return data;
        });
    }

    /// <summary>
    /// Builds recharge slot data around the user's ad recharge history and the current time.
    /// </summary>
    private ActiveTapSkillCooltimeRechargeSlotData CreateActiveTapSkillCooltimeRechargeSlotData(DateTime now, UserManager userManager)
    {
        bool locked = userManager.GetUserSkillListCount() <= 0;

        ActiveTapSkillCooltimeRechargeSlotData data = new ActiveTapSkillCooltimeRechargeSlotData()
        {
            AdRechargeSkillHistoryData = userManager.GetAdRechargeSkillHistoryData(),
            Locked = locked, // 하나도 보유하고 있지 않을 경우 -> 잠금 활성
            Now = now
        };

        return data;
    }

    /// <summary>
    /// Wires all four generator click handlers and fills the cache once, so the first draw shows
    /// real numbers instead of empty strings.
    /// </summary>
    private TapResourceGeneratorSlotData CreateTapGeneratorSlotData(TapSkillProcessor tapSkillProcessor)
    {
        TapResourceGeneratorSlotData data = new TapResourceGeneratorSlotData()
        {
            TapSkillProcessor = tapSkillProcessor,
            OnClickUpgrade = OnClickTapResourceGeneratorSlotUpgrade,
            OnClickUpgrade_10 = OnClickTapResourceGeneratorSlotUpgrade_10,
            OnClickUpgrade_100 = OnClickTapResourceGeneratorSlotUpgrade_100,
            OnClickDoubleBonus = OnClickTapResourceGeneratorSlotDoubleBonus
        };

        data.UpdateCahsedData();

        return data;
    }

    private List<ActiveTapSkillSlotData> CreateActiveTapSkillSlotDataList(TapSkillProcessor tapSkillProcessor)
    {
        // One data object per active skill, in processor order, matching activeTapSkillSlotList by
        // index.
        return tapSkillProcessor.ActiveSkillDataList.ConvertAll(d =>
        {
            return new ActiveTapSkillSlotData()
            {
                TapSkillData = d,
                OnClickUpgrade = OnClickActiveTapSkillSlotUpgrade
            };
        });
    }

    private List<PassiveTapSkillSlotData> CreatePassiveTapSkillSlotDataList(TapSkillProcessor tapSkillProcessor)
    {
        // One data object per passive skill; purchase and upgrade go to separate handlers.
        return tapSkillProcessor.PassiveSkillDataList.ConvertAll(d =>
        {
            return new PassiveTapSkillSlotData()
            {
                TapSkillData = d,
                OnClickPurchase = OnClickPassiveTapSkillSlotPurchase,
                OnClickUpgrade = OnClickPassiveTapSkillSlotUpgrade
            };
        });
    }

    /// <summary>
    /// Activates a skill from its cooldown slot. It returns silently for unowned skills or while
    /// the ready time is still in the future; a ready time equal to now passes. After activation it
    /// restamps the slot and, for skills with positive ActiveSeconds, posts a duration notice whose
    /// finish time comes from the returned history. It always posts a notice with the skill name.
    /// </summary>
    private void OnClickActiveTapSkillCooltimeSlot(ActiveTapSkillCooltimeSlot slot, ActiveTapSkillCooltimeSlotData data)
    {
        DateTime now = UserManager.Now;

        if (data.TapSkillData.UserSkill == null) // 보유하지 않은 스킬 슬롯을 선택했을 경우
        {
            return;
        }

        if (data.TapSkillData.UserSkillActiveHistory != null && DateTime.Compare(data.TapSkillData.UserSkillActiveHistory.ActivateReadyTime, now) > 0) // 스킬을 활성할 수 있는 시간이 지나지 않았을 경우
        {
            return;
        }

        UserManager.ActiveTapSkillResult result = UserManager.Inst.ActvieTapSkill(now, data.TapSkillData);

        mainFrameCallback.OnActiveTapSkill(result);

        data.Now = now;
        slot.InvalidateData();

        if (data.TapSkillData.Skill.ActiveSeconds > 0d) // 지속시간이 있는 스킬일 경우
        {
            if (data.TapSkillData.UserSkill != null) // 스킬을 보유하고 있을 경우
            {
                mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, string.Format(data.TapSkillData.Skill.NotiDesc, data.TapSkillData.GetActiveSeconds(), data.TapSkillData.GetValue()), result.UserTapSkillActiveHistory.ActivateFinishTime);
            }
            else // 보유하지 않을 경우에는 기본 값을 보여준다.
            {
                mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, string.Format(data.TapSkillData.Skill.NotiDesc, data.TapSkillData.GetActiveSeconds(1), data.TapSkillData.GetValue(1)), result.UserTapSkillActiveHistory.ActivateFinishTime);
            }
        }

        mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000101), data.TapSkillData.Skill.Name)); // 스킬 텍스트

        PlaySound_ActivateSkill();
    }

    /// <summary>
    /// Runs only when the slot is unlocked and not cooling down, then shows a rewarded ad. The
    /// first callback does the reset and the second does nothing. The click sound plays right after
    /// the request, before either callback runs.
    /// </summary>
    private void OnClickActiveTapSkillCooltimeRechargeSlot(ActiveTapSkillCooltimeRechargeSlot slot, ActiveTapSkillCooltimeRechargeSlotData data)
    {
        if (data.Locked)
        {
            return;
        }

        DateTime now = UserManager.Now;

        User.UserAdRechargeSkillHistory userAdRechargeSkillHistory = data.AdRechargeSkillHistoryData.UserAdRechargeSkillHistory;

        if (userAdRechargeSkillHistory != null && DateTime.Compare(userAdRechargeSkillHistory.ActivateReadyTime, now) > 0) // 스킬을 활성할 수 있는 시간이 지나지 않았을 경우
        {
            return;
        }

        mainFrameCallback.ShowRewardedAd(
            () =>
            {
                // Uses the time captured at the click, not when the callback runs, for the reset,
                // the slot stamp and clearing skill effect events.
                User.UserAdRechargeSkillHistory userAdRechargeSkillHistory_ = UserManager.Inst.ResetTapSkillActiveHistory(now);

                // Storing the returned history on the data lets later clicks see the new ready
                // time.
                data.AdRechargeSkillHistoryData.UserAdRechargeSkillHistory = userAdRechargeSkillHistory_;

                data.Now = now;
                slot.InvalidateData();

                mainFrameCallback.ClearSkillEffectEvent(now);
            },
            () =>
            {
                // do nothing.
            });

        PlaySound_ClickButton();
    }

    /// <summary>
    /// Upgrades the generator once. The cache is refreshed before invalidating, so the slot redraws
    /// the new costs. If the upgrade granted tap skills, matching active skill slots are redrawn
    /// and a get-skill popup is queued for each. All cooldown slots are redrawn because newly owned
    /// skills become clickable there, and the queued popups then start. Results, resources and
    /// income are reported last.
    /// </summary>
    private void OnClickTapResourceGeneratorSlotUpgrade(TapResourceGeneratorSlot slot, TapResourceGeneratorSlotData data)
    {
        UserManager.UpgradeGeneratorResult result = UserManager.Inst.UpgradeGenerator(data.TapSkillProcessor.ResourceGeneratorData);

        data.UpdateCahsedData();

        slot.InvalidateData();

        if (result.ApplyGameAssetResult.UserTapSkillList.Count > 0)
        {
            PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();

            List<int> upgradeSkillIdList = result.ApplyGameAssetResult.UserTapSkillList.ConvertAll(u => u.SkillId).ToList();

            // Only active skill slots are matched by skill id; granted skills without an active
            // slot get no popup here.
            foreach (ActiveTapSkillSlot s in activeTapSkillSlotList.Where(w => upgradeSkillIdList.Contains(w.GetData().TapSkillData.Skill.SkillId)))
            {
                s.InvalidateData();

                popupTrack.Add(GetSkillPopup.Create(s.GetData().TapSkillData, () => { }));
            }

            activeTapSkillCooltimeSlotList.ForEach(s => s.InvalidateData());
            popupTrack.StartTrack();
        }

        mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        mainFrameCallback.OnChangeResource();
        mainFrameCallback.OnChangeIncome();
    }

    /// <summary>
    /// Same flow as the single upgrade, using UpgradeGenerator_10 in place of UpgradeGenerator.
    /// </summary>
    private void OnClickTapResourceGeneratorSlotUpgrade_10(TapResourceGeneratorSlot slot, TapResourceGeneratorSlotData data)
    {
        UserManager.UpgradeGeneratorResult result = UserManager.Inst.UpgradeGenerator_10(data.TapSkillProcessor.ResourceGeneratorData);

        data.UpdateCahsedData();

        slot.InvalidateData();

        if (result.ApplyGameAssetResult.UserTapSkillList.Count > 0)
        {
            PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();

            List<int> upgradeSkillIdList = result.ApplyGameAssetResult.UserTapSkillList.ConvertAll(u => u.SkillId).ToList();

            foreach (ActiveTapSkillSlot s in activeTapSkillSlotList.Where(w => upgradeSkillIdList.Contains(w.GetData().TapSkillData.Skill.SkillId)))
            {
                s.InvalidateData();

                popupTrack.Add(GetSkillPopup.Create(s.GetData().TapSkillData, () => { }));
            }

            activeTapSkillCooltimeSlotList.ForEach(s => s.InvalidateData());
            popupTrack.StartTrack();
        }

        mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        mainFrameCallback.OnChangeResource();
        mainFrameCallback.OnChangeIncome();
    }

    /// <summary>
    /// Same flow as the single upgrade, using UpgradeGenerator_100 in place of UpgradeGenerator.
    /// </summary>
    private void OnClickTapResourceGeneratorSlotUpgrade_100(TapResourceGeneratorSlot slot, TapResourceGeneratorSlotData data)
    {
        UserManager.UpgradeGeneratorResult result = UserManager.Inst.UpgradeGenerator_100(data.TapSkillProcessor.ResourceGeneratorData);

        data.UpdateCahsedData();

        slot.InvalidateData();

        if (result.ApplyGameAssetResult.UserTapSkillList.Count > 0)
        {
            PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();

            List<int> upgradeSkillIdList = result.ApplyGameAssetResult.UserTapSkillList.ConvertAll(u => u.SkillId).ToList();

            foreach (ActiveTapSkillSlot s in activeTapSkillSlotList.Where(w => upgradeSkillIdList.Contains(w.GetData().TapSkillData.Skill.SkillId)))
            {
                s.InvalidateData();

                popupTrack.Add(GetSkillPopup.Create(s.GetData().TapSkillData, () => { }));
            }

            activeTapSkillCooltimeSlotList.ForEach(s => s.InvalidateData());
            popupTrack.StartTrack();

        }

        mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        mainFrameCallback.OnChangeResource();
        mainFrameCallback.OnChangeIncome();
    }

    /// <summary>
    /// Claims the generator's double bonus: refreshes and redraws the slot, reports the results,
    /// and posts a notice with the generator's name. Unlike the upgrade handlers, it never checks
    /// for granted skills.
    /// </summary>
    private void OnClickTapResourceGeneratorSlotDoubleBonus(TapResourceGeneratorSlot slot, TapResourceGeneratorSlotData data)
    {
        UserManager.UpgradeGeneratorResult result = UserManager.Inst.UpgradeDoubleBonusGenerator(data.TapSkillProcessor.ResourceGeneratorData);

        data.UpdateCahsedData();

        slot.InvalidateData();

        mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        mainFrameCallback.OnChangeResource();
        mainFrameCallback.OnChangeIncome();

        mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000102), data.TapSkillProcessor.ResourceGenerator.Name));
    }

    /// <summary>
    /// Owned skills go through a level-up confirmation popup that runs performUpgrade on confirm;
    /// unowned skills are bought at once.
    /// </summary>
    private void OnClickActiveTapSkillSlotUpgrade(ActiveTapSkillSlot slot, ActiveTapSkillSlotData data)
    {
        PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();

        Action performUpgrade = () =>
        {
            // Captured before upgrading so a first purchase, which shows a get-skill popup, can be
            // told apart from a level-up.
            User.UserTapSkill originUserTapSkill = data.TapSkillData.UserSkill;

            UserManager.UpgradeTapSkillResult result = UserManager.Inst.UpgradeTapSkill(data.TapSkillData);

            slot.InvalidateData();
            // Cooldown slots are redrawn because buying a skill makes its cooldown slot usable.
            activeTapSkillCooltimeSlotList.ForEach(s => s.InvalidateData());

            User.UserTapSkill userTapSkill = data.TapSkillData.UserSkill;

            if (originUserTapSkill == null && userTapSkill != null) // 이전에는 보유하지 않았으나 이번에 구입했을 경우
            {
                popupTrack.Show(GetSkillPopup.Create(data.TapSkillData, () => { }));
            }

            mainFrameCallback.OnChangeResource();
            mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        };

        if (data.TapSkillData.UserSkill != null) // 보유할 경우에만 레벨 업 팝업 출력
        {
            popupTrack.Show(LevelUpSkillPopup.Create(data.TapSkillData, performUpgrade, () => { }));
        }
        else // 간이창 팝업이 뜨는 경우가 이미 있음. 
        {
            performUpgrade();
        }

    }

    /// <summary>
    /// Buys a passive skill without a confirmation popup; the rest matches the confirmed action in
    /// the passive upgrade handler.
    /// </summary>
    private void OnClickPassiveTapSkillSlotPurchase(PassiveTapSkillSlot slot, PassiveTapSkillSlotData data)
    {
        User.UserTapSkill originUserTapSkill = data.TapSkillData.UserSkill;

        UserManager.UpgradeTapSkillResult result = UserManager.Inst.UpgradeTapSkill(data.TapSkillData);

        slot.InvalidateData();

        if (data.TapSkillData.Skill.IsIntervalSkill()) // 인터발 스킬일 경우에는 재구매했을때 출력
        {
            DateTime now = UserManager.Now;
            // Drops the skill's existing effect events before scheduling a new set starting now,
            // so the old schedule is replaced rather than added to.
            mainFrameCallback.CleanUpPassiveSkillEffectEvnet(data.TapSkillData.Skill.SkillId);
            List<Compound.SkillEffectEvent> events = data.TapSkillData.CreateEvent(now, 0);
            mainFrameCallback.OnPassiveTapSkill(events);
        }

        User.UserTapSkill userTapSkill = data.TapSkillData.UserSkill;

        if (originUserTapSkill == null && userTapSkill != null) // 이전에는 보유하지 않았으나 이번에 구입했을 경우
        {
            mainFrameCallback.GetPopupTrack().Show(GetSkillPopup.Create(data.TapSkillData, () => { }));
        }

        mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
        mainFrameCallback.OnChangeResource();
    }

    /// <summary>
    /// Always asks for confirmation through a level-up popup; the upgrade, the interval event reset
    /// and the first-purchase popup run only when confirmed.
    /// </summary>
    private void OnClickPassiveTapSkillSlotUpgrade(PassiveTapSkillSlot slot, PassiveTapSkillSlotData data)
    {
        PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();

        popupTrack.Show(LevelUpSkillPopup.Create(data.TapSkillData, () =>
        {
            User.UserTapSkill originUserTapSkill = data.TapSkillData.UserSkill;

            UserManager.UpgradeTapSkillResult result = UserManager.Inst.UpgradeTapSkill(data.TapSkillData);

            slot.InvalidateData();

            if (data.TapSkillData.Skill.IsIntervalSkill()) // 인터발 스킬일 경우에는 업그레이드했을 경우
            {
                DateTime now = UserManager.Now;
                mainFrameCallback.CleanUpPassiveSkillEffectEvnet(data.TapSkillData.Skill.SkillId);
                List<Compound.SkillEffectEvent> events = data.TapSkillData.CreateEvent(now, 0);
                mainFrameCallback.OnPassiveTapSkill(events);
            }

            User.UserTapSkill userTapSkill = data.TapSkillData.UserSkill;

            if (originUserTapSkill == null && userTapSkill != null) // 이전에는 보유하지 않았으나 이번에 구입했을 경우
            {
                popupTrack.Show(GetSkillPopup.Create(data.TapSkillData, () => { }));
            }

            mainFrameCallback.ProcessApplyGameAssetResult(result.ApplyGameAssetResult);
            mainFrameCallback.OnChangeResource();
        }, () => { }));
    }

    // 스킬 활성화 사운드 재생
    private void PlaySound_ActivateSkill()
    {
        Global.PlayUISound_ActivateSkill();
    }

    //버튼 클릭시 재생되는 사운드
    private void PlaySound_ClickButton()
    {
        Global.PlayUISound_ClickButton();
    }
}

/// <summary>
/// Serializable class with no fields.
/// </summary>
[Serializable]
public class TapSkillFrameView
{

}
