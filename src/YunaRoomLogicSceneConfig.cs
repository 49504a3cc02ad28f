/*
 * Runs the main tap-and-income scene. Start loads tables and user data, builds the generator grid
 * from the passive generators and shows the resource. After that, taps (once on press, then
 * repeating every 0.1 s while held) and an income tick on the user clock both ask the user manager
 * for new totals and refresh labels and effects. Both then call OnChangeResource so every slot
 * re-checks unlock and affordability. Upgrade clicks come back through
 * OnClickGeneratorSlotUpgrade, which applies the upgrade and refreshes the slot's cached data
 * before the shared refresh.
 */
using Compound;
using DefineStruct;
using System;
using System.Collections.Generic;
using UnityEngine;

public class YunaRoomLogicSceneConfig : MonoBehaviour
{
    [SerializeField]
    YunaRoomLogicSceneView view;

    [SerializeField]
    TapParticleProcessor tapParticle;

    [SerializeField]
    YunaSoundHodler yuna;

    [SerializeField]
    AnimationPoolSpray countingPool;
    [SerializeField]
    Transform countingPos;

    [SerializeField]
    AnimationPoolSpray heartEffect;
    [SerializeField]
    Transform heartEffectPos;


    [SerializeField]
    AnimationPoolSpray touchEffectSpray;

    [SerializeField]
    UIGrid generatorUIGrid;
    SceneUnityDynamicSlot<GeneratorSlotData, GeneratorSlot>.Grid generatorGrid;

    /// <summary>
    /// UTC time after which a held press may fire its next tap.
    /// </summary>
    DateTime nextPressableTime;
    DateTime nextTickTime;
    
    DateTime prevUpdateTime;

    /// <summary>
    /// Counts presses since the last release; any value above zero means the tab is held.
    /// </summary>
    int pressRefCount = 0;
    
    // Start is called before the first frame update
    void Start()
    {
        // Tables and user data load before the grid and InitializeData, which read them.
        TableManager.Inst.Load();
        UserManager.Inst.Init();

        // The grid gets CreateSlot and DeleteSlot as its slot factory and disposer.
        this.generatorGrid = new SceneUnityDynamicSlot<GeneratorSlotData, GeneratorSlot>.Grid(CreateSlot, DeleteSlot);

        InitializeData();
    }

    // Update is called once per frame
    void Update()
    {
        var now = DateTime.UtcNow;
        var userNow = UserManager.NowSecond;

        // Held-press repeat: the first repeat comes at least 0.1 s after the press and each later
        // one 0.1 s after the previous, checked once per frame.
        if (this.pressRefCount > 0 && this.nextPressableTime < now)
        {
            this.IncomeTab(userNow);

            this.touchEffectSpray.Spray(UICamera.lastHit.point);
            this.nextPressableTime = now.AddSeconds(0.1f);
        }


        // Ticks compare against the user clock, not UTC; nextTickTime starts at DateTime's default
        // minimum, so the first frame always ticks.
        if (this.nextTickTime < userNow)
        {
            this.nextTickTime = userNow;
            this.IncomeTick(userNow);
        }
    }

    public void IncomeTab(DateTime now)
    {
        // CalcTab returns the new heart total and this tap's income; the counting effect's label
        // shows that income.
        var incomeRet = UserManager.Inst.CalcTab(now);
        this.view.ApplyBasicResourceAmount(incomeRet.CurrentHeart);

        this.OnChangeResource();

        this.tapParticle.OnTab();
        this.yuna.TabDemo();

        // The callback writes the label found as child 0 of the instance handed out, so the effect
        // prefab needs its UILabel there.
        this.countingPool.Spray(this.countingPos.position, c => {
            var label = c.transform.GetChild(0).GetComponent<UILabel>();
            label.text = incomeRet.CurrentIncome.ToUIString();
        });

        this.heartEffect.Spray(this.heartEffectPos.position);
    }

    public void IncomeTick(DateTime now)
    {
        var incomeRet = UserManager.Inst.CalcTick(now);
        this.view.ApplyBasicResourceAmount(incomeRet.CurrentHeart);
        // The tick label is shown only when the tick earned more than zero.
        this.view.ApplyTickIncomeResourceAmount(incomeRet.CurrentIncome);

        this.OnChangeResource();
    }


    /// <summary>
    /// The first tap fires at press time and is stamped with the user clock; the first repeat
    /// waits 0.1 s on the UTC clock that Update compares against.
    /// </summary>
    public void OnPressStartBattleTab()
    {
        var now = UserManager.NowSecond;
        this.IncomeTab(now);

        this.touchEffectSpray.Spray(UICamera.lastHit.point);
        this.nextPressableTime = DateTime.UtcNow.AddSeconds(0.1f);
        this.pressRefCount++;
    }

    public void OnPressFinishBattleTab()
    {
        // A release clears all counted presses at once, so one release ends the repeat even after
        // several presses.
        if (this.pressRefCount > 0)
        {
            this.pressRefCount = 0;
        }
    }

    List<GeneratorSlotData> CreateGeneratorSlotDataList(List<ResourceGeneratorData> dataList)
    {
        // Only the single-level upgrade callback is set; the 10 and 100 callbacks stay null, so
        // GeneratorSlot ignores those clicks.
        var ret = dataList.ConvertAll(d => new GeneratorSlotData()
        {
            GeneratorData = d,
            OnClickUpgrade = OnClickGeneratorSlotUpgrade
        });

        // Costs and strings are cached before the grid builds slots, since the view and ApplyState
        // read only the cached values.
        ret.ForEach(d => d.UpdateCahsedData());
        return ret;
    }

    GeneratorSlot CreateSlot(GeneratorSlotData data)
    {
        var slot = GenericPrefab.Instantiate<GeneratorSlot>();
        slot.SetData(data);
        slot.transform.SetParentEx(this.generatorUIGrid.transform);

        return slot;
    }

    void DeleteSlot(GeneratorSlot slot)
    {
        GameObject.Destroy(slot.gameObject);
    }

    void InitializeData()
    {
        var amount = UserManager.Inst.GetHeartResource().Amount;
        this.view.ApplyBasicResourceAmount(amount);

        var data = UserManager.Inst.GetPassiveResourceGeneratorDataList();
        var slotDataList = CreateGeneratorSlotDataList(data);
        this.generatorGrid.ApplyList(slotDataList);

        // Lays out the newly built slots in the grid.
        this.generatorUIGrid.Reposition();

        this.OnChangeResource();
    }


    void OnChangeResource()
    {
        var userManager = UserManager.Inst;
        var heartAmount = userManager.GetHeartResource().Amount;
        var tapSkill = userManager.GetTapSkillProcessor();
        var tapGeneratorLevel = tapSkill.TapGeneratorLevel;


        this.view.ApplyBasicResourceAmount(heartAmount);
        // Every slot is refreshed against the same heart amount and tap level, so unlocks and
        // affordable buttons change together.
        this.generatorGrid.ForEach(slot => slot.ApplyState(heartAmount, tapGeneratorLevel));
    }

    void OnClickGeneratorSlotUpgrade(GeneratorSlot slot, GeneratorSlotData data)
    {
        // Order matters: the upgraded user record goes into the data and the cached costs are
        // recomputed from it before InvalidateData is called on the slot, so the slot does not
        // show the old cost.
        var ret = UserManager.Inst.UpgradeGenerator(data.GeneratorData);
        data.GeneratorData.UserResourceGenerator = ret.UserResourceGenerator;
        data.UpdateCahsedData();
        slot.InvalidateData();

        this.OnChangeResource();
    }
}
