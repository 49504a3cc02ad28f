/*
 * Runs the main room scene of an idle tapping game. It builds the generator, costume and shop slot
 * grids from UserManager data. It turns taps, held presses and clock ticks into income, and it
 * plays timed skill effects. Start loads the tables and user data before any grid or frame reads
 * them. Income and purchases go through UserManager, and each result passes through
 * ProcessApplyGameAssetResult and OnChangeResource so that tutorial, achievement, notice and slot
 * states catch up. Skill events wait in one time-sorted list that Update drains each frame, and
 * pausing saves progress while resuming replays the income earned while away.
 */
using System.Collections;
using System.Collections.Generic;
using telvania;
using DefineStruct;
using UnityEngine;
using System.Linq;
using System;
using System.Numerics;
using Compound;
using Firebase.Crashlytics;
using Firebase.Analytics;
using Table;

/// <summary>
/// Implements MainFrameCallback and hands itself to frames and popups, so they call back into this
/// object for income, notices and popups.
/// </summary>
public class YunaRoomSkillSceneConfig : MonoBehaviour, MainFrameCallback
{
    [SerializeField] YunaRoomSkillSceneView view;
    [SerializeField] TapParticleProcessor tapParticle;

    /// <summary>
    /// Current costume model holder. ChangeCostume destroys and replaces it, so every use checks it
    /// for null.
    /// </summary>
    YunaSoundHodler yuna;
    [SerializeField] Transform yunaRoot;
    [SerializeField] AnimationPoolSpray countingPool;
    [SerializeField] Transform countingPos;
    [SerializeField] AnimationPoolSpray heartEffect;
    [SerializeField] Transform heartEffectPos;
    [SerializeField] AnimationPoolSpray touchEffectSpray;
    [SerializeField] GameObject yunaSoundObject;

    [SerializeField] UIGrid generatorUIGrid;
    SceneUnityDynamicSlot<GeneratorSlotData, GeneratorSlot>.Grid generatorGrid;
    [SerializeField] UIGrid costumeUIGrid;
    SceneUnityDynamicSlot<CostumeSlotData, CostumeSlot>.Grid costumeGrid;
    [SerializeField] UIGrid shopUIGrid;
    SceneUnityDynamicSlot<ShopSlotData, ShopSlot>.Grid shopGrid;

    [SerializeField] TapSkillFrame tapSkillFrame;
    [SerializeField] AnimationFinished skillEffect1;
    [SerializeField] AnimationFinished skillEffect2;
    [SerializeField] Skill3DirectionFrame skillEffect3;
    [SerializeField] UITweenAlpha m_cTweenAlpha_SkillEffect3;

    [SerializeField] RoomUpgrade roomUpgrade;
    [SerializeField] YunaTalk yunaTalk;

    [SerializeField] GameObject achievementNotiRoot;

    [SerializeField] StatusNotiFrame statusNotiFrame;

    [SerializeField] TutorialProcessorView tutorialProcessorView;

    [SerializeField] private GameObject tutorialPrefabOriginal;

    /// <summary>
    /// Plays the expand and collapse clips for the bottom UI. m_bExpandUI records which of the two
    /// clips was played last.
    /// </summary>
    [SerializeField] private Animation m_aniUIOnOff = null;
    [SerializeField] private AnimationClip m_clipUIExpand = null;
    [SerializeField] private AnimationClip m_clipUIOff = null;

    bool m_bExpandUI = true;

    /// <summary>
    /// Pending skill events, kept sorted by SkillEffectEvent.Compare after every add. SkillProcess
    /// removes the prefix that is due each frame.
    /// </summary>
    List<SkillEffectEvent> skillEffectEventList = new List<SkillEffectEvent>();
    /// <summary>
    /// Gates SkillProcess in Update. It is set whenever events are queued.
    /// </summary>
    bool skillActiveFlag;

    /// <summary>
    /// Earliest moment a held press may fire another tap. Each press-driven tap pushes it 0.1 s
    /// ahead.
    /// </summary>
    DateTime nextPressableTime = DateTime.UtcNow;
    /// <summary>
    /// Non-zero while a press is held with DebugPopup.AutoTorch on, and Update keeps tapping while
    /// it is.
    /// </summary>
    int pressRefCount;

    /// <summary>
    /// Last tick time handled. Update runs a tick once UserManager.NowSecond moves past it.
    /// </summary>
    DateTime nextTickTime = DateTime.UtcNow;

    /// <summary>
    /// Popup stack shared with popups and frames through GetPopupTrack.
    /// </summary>
    PopupTrack popupTrack = new PopupTrack();

    /// <summary>
    /// When true, taps called with checkBlockTap are ignored. Skill-driven taps pass false and
    /// still pay out.
    /// </summary>
    bool blockTap;

    AchievementNotiProcessor achievementNotiProcessor = new AchievementNotiProcessor();
    TutorialProcessor tutorialProcessor = new TutorialProcessor();

    /// <summary>
    /// Event hooks follow enable state, so a disabled scene plays no level-up sound and ignores
    /// expand clicks. The static events hold a reference to this object until the handlers are
    /// removed.
    /// </summary>
    void OnEnable()
    {
        AddEvent();
    }

    void OnDisable()
    {
        RemoveEvent();
    }

    void AddEvent()
    {
        RoomUpgrade.OnPlaySoundButtonClickEvent += PlaySoundLevelUp;
        TapResourceGeneratorSlot.OnPlaySoundButtonClickEvent += PlaySoundLevelUp;
        // An expand click on any generator slot is rebroadcast through OnCollapsAllButtonEvent to
        // every object under the generator grid.
        GeneratorSlot.OnClickExpandButtonEvent += OnCollapsAllButtonEvent;
    }

    void RemoveEvent()
    {
        RoomUpgrade.OnPlaySoundButtonClickEvent -= PlaySoundLevelUp;
        TapResourceGeneratorSlot.OnPlaySoundButtonClickEvent -= PlaySoundLevelUp;
        GeneratorSlot.OnClickExpandButtonEvent -= OnCollapsAllButtonEvent;	
    }

    void Start()
    {
        // The grids need their create and delete callbacks before InitializeData applies slot
        // lists to them.
        generatorGrid = new SceneUnityDynamicSlot<GeneratorSlotData, GeneratorSlot>.Grid(
            CreateGeneratorSlot, DeleteGeneratorSlot);
        costumeGrid = new SceneUnityDynamicSlot<CostumeSlotData, CostumeSlot>.Grid(
            CreateCostumeSlot, DeleteCostumeSlot);
        shopGrid = new SceneUnityDynamicSlot<ShopSlotData, ShopSlot>.Grid(
            CreateShopSlot, DeleteShopSlot);

        // Tables load before user init. The init result is kept until the end of Start so that
        // idle income is granted only after every view and frame exists.
        TableManager.Inst.Load();
        var initRet = UserManager.Inst.Init();

        // Both timers start at the user clock, so no held tap or tick fires for time before the
        // scene opened.
        var now = UserManager.Now;
        nextPressableTime = now;
        nextTickTime = now;

        InitializeData();
        tapSkillFrame.Initialize(now, this);
        statusNotiFrame.Initialize(this);
        achievementNotiProcessor.Initialize(UserManager.Inst);
        tutorialProcessor.Initialize(TableManager.Inst, UserManager.Inst, tutorialProcessorView, this);
        OnChangeResource();
        OnChangeIncome();
        // Interval passive skills the user owns get their first events queued now. Entries with no
        // UserSkill are not owned and are skipped.
        foreach (var userSkill in UserManager.Inst.GetTapSkillProcessor().PassiveSkillDataList)
        {
            if (userSkill.UserSkill != null && userSkill.Skill.IsIntervalSkill())
            {
                OnPassiveTapSkill(userSkill.CreateEvent(now));
            }
        }

        var costumeItem = UserManager.Inst.GetCurrentCostumeItem();
        ChangeCostume(costumeItem);
        ProcessInitResult(initRet);

        // A tutorial quest id at or below 1 shows the intro prefab under the UI camera and gives
        // it this scene's root. Otherwise YunaTalk starts now; on the intro path, Tutorial
        // initializes it instead.
        if (UserManager.Inst.GetTutorialQuestId() <= 1)
        {
            var tutorialPrefab =
                Instantiate(tutorialPrefabOriginal);
            tutorialPrefab.transform.SetParentEx(UICamera.first.transform);
            var intro = tutorialPrefab.GetComponent<Intro>();
            intro.GameRoot = gameObject;
        }
        else
        {
            yunaTalk.Initialize(TableManager.Inst);
        }

        // Jumps the expand clip to its end, so the UI starts open without an animation.
        InitOnOffAnimation(true);
    }

    void Update()
    {
        // On Android the Back key arrives as Escape. Instead of quitting, the current activity is
        // moved to the background.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call<bool>("moveTaskToBack", true);
        }

        var now = UserManager.Now;
        var nowSecond = UserManager.NowSecond;

        // A held press gives at most one tap per frame and none within 0.1 s of the last one. At
        // 60 fps that is about one tap every six or seven frames.
        if (pressRefCount > 0)
        {
            if (nextPressableTime < now)
            {
                IncomeTab(nowSecond, true);
                touchEffectSpray.Spray(UICamera.lastHit.point);
                nextPressableTime = now.AddSeconds(0.1);
            }
        }

        DebugPopup.LastTick = nowSecond;
        DebugPopup.NextTick = nextTickTime;

        // A tick runs only when NowSecond passes the stored value, and storing that value makes
        // each one handled once. After a long stall only one tick runs, and CalcTick receives the
        // current time.
        if (nextTickTime < nowSecond)
        {
            nextTickTime = nowSecond;
            IncomeTick(nowSecond);
            tapSkillFrame.OnTick(now);
            statusNotiFrame.OnTick(now);
        }

        if (skillActiveFlag)
        {
            SkillProcess(now);
        }
    }

    /// <summary>
    /// Grants idle income earned while away, from Start or from a resume in SetPause. Zero or
    /// negative amounts do nothing. gainIdleIncome is the plain grant; on the popup path it serves
    /// both as the decline action and as the fallback when the ad is not completed.
    /// </summary>
    void ProcessInitResult(UserManager.InitialzeResult initRet)
    {
        if (initRet.IdleIncome <= 0)
        {
            return;
        }

        Action gainIdleIncome = () =>
        {
            var result = UserManager.Inst.ApplyIdleIncome(initRet.IdleIncome);
            ProcessApplyGameAssetResult(result);
            AddStatusNoti(StatusNotiSlotIconType.HEART,
                string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000103),
                    initRet.IdleIncome.ToUIString()));
        };

        // Ad path: accepting shows a rewarded ad, and if the ad completes a second popup grants
        // double. For example, 500 idle income becomes 1000 applied and announced. Declining, or
        // an ad that fails, grants the plain amount.
        if (initRet.NeedIdleIncomeAdPopup)
        {
            popupTrack.Show(IdleIncomeADPopup.Create(
                initRet.IdleIncome,
                () =>
                {
                    ShowRewardedAd(() =>
                    {
                        popupTrack.Show(IdleIncomeADCompletePopup.Create(
                            initRet.IdleIncome,
                            () =>
                            {
                                var nextIncome = BigInteger.Multiply(initRet.IdleIncome, 2);

                                var result = UserManager.Inst.ApplyIdleIncome(nextIncome);
                                ProcessApplyGameAssetResult(result);
                                AddStatusNoti(StatusNotiSlotIconType.HEART,
                                    string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000103),
                                        nextIncome.ToUIString()));
                            }));
                    }, gainIdleIncome);
                }, gainIdleIncome));
            return;
        }

        gainIdleIncome();
    }

    /// <summary>
    /// One tap: CalcTab applies tap income, then the result is processed, the heart display and
    /// slot states are refreshed, and the particle, model reaction, floating income number and
    /// heart effect play. Skill interval taps pass checkBlockTap false, so blockTap cannot stop
    /// them.
    /// </summary>
    public void IncomeTab(DateTime now, bool checkBlockTap)
    {
        if (checkBlockTap && blockTap)
        {
            return;
        }

        var incomeRet = UserManager.Inst.CalcTab(now);

        ProcessApplyGameAssetResult(incomeRet.ApplyGameAssetResult);

        view.ApplyBasicResourceAmount(incomeRet.CurrentHeart);
        OnChangeResource();

        tapParticle.OnTab();

        if (yuna != null)
        {
           yuna.TabDemo();
        }

        // The pooled counter's first child label shows this tap's income.
        countingPool.Spray(countingPos.position,
            a => { a.transform.GetChild(0).GetComponent<UILabel>().text = incomeRet.CurrentIncome.ToUIString(); });
        heartEffect.Spray(heartEffectPos.position);
    }

    /// <summary>
    /// Applies generator income for one tick. It also refreshes the tick income readout and each
    /// shop slot's time-based state.
    /// </summary>
    public void IncomeTick(DateTime nowSecond)
    {
        var incomeRet = UserManager.Inst.CalcTick(nowSecond);

        ProcessApplyGameAssetResult(incomeRet.ApplyGameAssetResult);

        view.ApplyBasicResourceAmount(incomeRet.CurrentHeart);
        view.ApplyTickIncomeResourceAmount(incomeRet.CurrentIncome);
        OnChangeResource();
        shopGrid.ForEach(s => { s.ApplyState(nowSecond); });
    }

    /// <summary>
    /// Pressing the tap area fires a tap at once and arms the 0.1 s gap that Update checks. The
    /// press is counted as held for repeat taps only when DebugPopup.AutoTorch is on.
    /// </summary>
    public void OnPressStartBattleTab()
    {
        var now = UserManager.Now;
        var nowSecond = UserManager.NowSecond;
        IncomeTab(nowSecond, true);
        touchEffectSpray.Spray(UICamera.lastHit.point);
        nextPressableTime = now.AddSeconds(0.1);
        if (DebugPopup.AutoTorch)
        {
            pressRefCount += 1;
        }
    }

    /// <summary>
    /// Release clears the count outright, so a single release stops repeat taps however many
    /// presses were counted.
    /// </summary>
    public void OnPressFinishBattleTab()
    {
        if (pressRefCount > 0)
        {
            pressRefCount = 0;
        }
    }

    /// <summary>
    /// Active and passive skills share one queue. Sorting after each add keeps the due events at
    /// the front for SkillProcess.
    /// </summary>
    public void OnActiveTapSkill(UserManager.ActiveTapSkillResult ret)
    {
        skillEffectEventList.AddRange(ret.EventList);
        skillEffectEventList.Sort(SkillEffectEvent.Compare);
        skillActiveFlag = true;
    }


    public void OnPassiveTapSkill(List<SkillEffectEvent> eventList)
    {
        skillEffectEventList.AddRange(eventList);
        skillEffectEventList.Sort(SkillEffectEvent.Compare);
        skillActiveFlag = true;
    }

    /// <summary>
    /// Finds the first non-skipped event later than now and handles everything before it. Example
    /// with now at 3 s and events at 1 s, 2 s (skipped) and 4 s: index 0 is due, index 1 is
    /// skipped, index 2 breaks, so i is 2. The first two events leave the list and only the 1 s
    /// event runs.
    /// </summary>
    void SkillProcess(DateTime now)
    {
        int i;
        for (i = 0; i < skillEffectEventList.Count; i += 1)
        {
            var e = skillEffectEventList[i];

            // Skipped events never stop the scan. A skipped event before the cut is removed with
            // the due ones without running. A skipped event after the cut stays in the list.
            if (e.Skip)
            {
                continue;
            }

            if (DateTime.Compare(e.Time, now) > 0)
            {
                break;
            }
        }
        
        // The due range is copied and removed before any effect runs. The skill-4 FINISH branch
        // queues new events and re-sorts, which would shift indices if removal came afterwards.
        if (i > 0)
        {
            var processiveList = skillEffectEventList.GetRange(0, i);
            skillEffectEventList.RemoveRange(0, i);
            foreach (var processEvent in processiveList.Where(e => !e.Skip))
            {
                SkillEffectProcess(now, processEvent);
            }
        }
    }

    public void ClearSkillEffectEvent(DateTime now)
    {
        // Only the active skills' FINISH events run before their events are cleared, so the
        // looping, fog and backlight visuals are put back. START and INTERVAL events that were
        // still pending are dropped without running; passive skill events keep their cycle.
        foreach (var processEvent in skillEffectEventList.Where((e) => e.Type == SkillEffectEventType.FINISH && !e.Data.Skill.IsPassiveSkill()).ToList())
        {
            SkillEffectProcess(now, processEvent);
        }
        skillEffectEventList.RemoveAll(e => !e.Data.Skill.IsPassiveSkill());
        statusNotiFrame.OnClearSkillEffectEvent();
    }

    /// <summary>
    /// Dispatches on skill id and event type, and pairs with no branch do nothing. Ids 1 and 4 tap
    /// on INTERVAL with blockTap ignored. Id 1 shows a looping overlay, id 2 grants one-off income,
    /// id 3 fogs the model and hides the back light until its FINISH, and id 4 requeues its cycle
    /// on FINISH.
    /// </summary>
    void SkillEffectProcess(DateTime now, SkillEffectEvent effect)
    {
        int skillId = effect.Data.Skill.SkillId;
        var skillEventType = effect.Type;
        if (skillId == 1 && skillEventType == SkillEffectEventType.INTERVAL)
        {
            IncomeTab(now, false);
        }
        else if (skillId == 1 && skillEventType == SkillEffectEventType.START)
        {
            // The overlay hides itself when a clip finishes, so FINISH only has to start the fade
            // clip.
            skillEffect1.OnAnimationFinished = () => { skillEffect1.gameObject.SetActive(false); };

            skillEffect1.gameObject.SetActive(true);
            skillEffect1.GetComponent<Animation>().Play("skill_1_loop", PlayMode.StopAll);
        }
        else if (skillId == 1 && skillEventType == SkillEffectEventType.FINISH)
        {
            skillEffect1.GetComponent<Animation>().Play("skill_1_fade", PlayMode.StopAll);
        }
        else if (skillId == 2 && skillEventType == SkillEffectEventType.START)
        {
            // The bonus is current tap income times the skill value. For example, tap income 200
            // with value 5 adds 1000 through CalcCustomIncome; the rest of this branch mirrors
            // IncomeTab.
            var tabIncome = UserManager.Inst.GetTabIncome();
            var extraIncome = tabIncome * effect.Data.GetValue();
            var incomeRet = UserManager.Inst.CalcCustomIncome(now, extraIncome);
            ProcessApplyGameAssetResult(incomeRet.ApplyGameAssetResult);

            view.ApplyBasicResourceAmount(incomeRet.CurrentHeart);
            OnChangeResource();

            tapParticle.OnTab();

            if (yuna != null)
            {
                yuna.TabDemo();
            }

            countingPool.Spray(countingPos.position,
                a => { a.transform.GetChild(0).GetComponent<UILabel>().text = incomeRet.CurrentIncome.ToUIString(); });
            heartEffect.Spray(heartEffectPos.position);

            skillEffect2.OnAnimationFinished = () => { skillEffect2.gameObject.SetActive(false); };
            skillEffect2.gameObject.SetActive(true);
            skillEffect2.GetComponent<Animation>().Play("skill_2_fade", PlayMode.StopAll);
        }
        else if (skillId == 3 && skillEventType == SkillEffectEventType.START)
        {
            // Fog is written to shared materials, so every renderer using them shows it until
            // FINISH sets _FRatio back to 0.
            if (yuna != null)
            {
                foreach (var mat in yuna.GetComponent<MeshRenderer>().sharedMaterials)
                {
                    mat.SetFloat("_FRatio", 1.0f);
                    mat.SetColor("_FColor", skillEffect3.FogColor);
                }
            }

            view.BackLightRoot.SetActive(false);

            PlayTweenAlpha_SkillEffect3(false);

            // The update callback reads the field through this closure each time. A costume change
            // during the skill therefore fogs the new model, not the destroyed one.
            System.Func<YunaSoundHodler> GetYuna = () =>
            {
                return yuna;
            };

            // Skill3DirectionFrame supplies a pivot on each update, which is written to _FPivot
            // along with the fog ratio and color.
            skillEffect3.OnUpdateCallback = (FPivot) =>
            {
                YunaSoundHodler temp = GetYuna.Invoke();

                if (temp != null)
                {
                    foreach (var mat in temp.GetComponent<MeshRenderer>().sharedMaterials)
                    {
                        mat.SetFloat("_FRatio", 1.0f);
                        mat.SetVector("_FPivot", FPivot);
                        mat.SetColor("_FColor", skillEffect3.FogColor);
                    }
                }
            };

            // The income readout refreshes because its tick sum includes skill bonuses.
            OnChangeIncome();
        }
        else if (skillId == 3 && skillEventType == SkillEffectEventType.FINISH)
        {
            view.BackLightRoot.SetActive(true);
            
            PlayTweenAlpha_SkillEffect3(true);
            
            // Clearing the callback stops fog updates before the ratio is reset to 0.
            skillEffect3.OnUpdateCallback = null;

            if (yuna != null)
            {
                foreach (var mat in yuna.GetComponent<MeshRenderer>().sharedMaterials)
                {
                    mat.SetFloat("_FRatio", 0.0f);
                }
            }

            OnChangeIncome();
        }
        else if (skillId == 4 && skillEventType == SkillEffectEventType.INTERVAL)
        {
            IncomeTab(now, false);
        }
        else if (skillId == 4 && skillEventType == SkillEffectEventType.FINISH)
        {
            // The passive cycle restarts from now, so skill 4 keeps firing with no outside call.
            InitializePassiveSkillEffect(now, effect);
        }
    }

    public void InitializePassiveSkillEffect(DateTime now, SkillEffectEvent effect)
    {
        OnPassiveTapSkill(effect.Data.CreateEvent(now));
    }

    /// <summary>
    /// Marks every queued passive-skill event as skipped. SkillProcess never runs a skipped event
    /// and removes it once it lies before a due one; events queued afterwards are unaffected.
    /// </summary>
    public void CleanUpPassiveSkillEffectEvnet(int skillId)
    {
        foreach (var skillEvent in skillEffectEventList)
        {
            if (skillEvent.Data.Skill.IsPassiveSkill())
            {
                skillEvent.Skip = true;
            }
        }
    }

    IEnumerator TweenActiveYunaFogRatio()
    {
        if (yuna == null)
        {
            yield break;
        }

        var meshRenderer = yuna.GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            yield break;
        }

        var materials = meshRenderer.sharedMaterials;
        if (materials == null)
            yield break;

        float fromRatio = 0.0f;
        float toRatio = 1.0f;

        foreach (var mat in materials)
        {
            mat.SetFloat("_FRatio", fromRatio);
            mat.SetColor("_FColor", skillEffect3.FogColor);
        }

        var value = fromRatio;
        while (value < toRatio)
        {
            value += Time.deltaTime;
            foreach (var mat in materials)
            {
                mat.SetFloat("_FRatio", value);
            }
        }

        foreach (var mat in materials)
        {
            mat.SetFloat("_FRatio", toRatio);
        }

        yield return null;
    }

    IEnumerator TweenInActiveYunaFogRatio()
    {
        if (yuna == null)
        {
            yield break;
        }

        var meshRenderer = yuna.GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            yield break;
        }

        var materials = meshRenderer.sharedMaterials;
        if (materials == null)
            yield break;

        float fromRatio = 1.0f;
        float toRatio = 0.0f;

        foreach (var mat in materials)
        {
            mat.SetFloat("_FRatio", fromRatio);
            mat.SetColor("_FColor", skillEffect3.FogColor);
        }

        var value = fromRatio;
        while (toRatio < value)
        {
            value -= Time.deltaTime;
            foreach (var mat in materials)
            {
                mat.SetFloat("_FRatio", value);
            }
        }

        foreach (var mat in materials)
        {
            mat.SetFloat("_FRatio", toRatio);
        }

        yield return null;
    }

    void PlayTweenAlpha_SkillEffect3(bool _bInverse)
    {
        if (null == m_cTweenAlpha_SkillEffect3)
        {
            m_cTweenAlpha_SkillEffect3 = m_cTweenAlpha_SkillEffect3.GetComponent<UITweenAlpha>();
        }

        // Forward play activates the effect object before fading in, so the fade is visible.
        if (false == _bInverse)
        {
            ActiveSkillEffect3();
            m_cTweenAlpha_SkillEffect3.StartTweenAlpha();
        }
        else
        {
            m_cTweenAlpha_SkillEffect3.StartInverseTweenAlpha();
            // Cancelling first leaves only one pending hide, timed from the latest fade-out, which
            // is deactivated after m_fTime.
            CancelInvoke("InActiveSkillEffect3");
            Invoke("InActiveSkillEffect3", m_cTweenAlpha_SkillEffect3.m_fTime);
        }
    }

    void ActiveSkillEffect3()
    {
        skillEffect3.gameObject.SetActive(true);
    }

    void InActiveSkillEffect3()
    {
        skillEffect3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each generator slot gets the four button handlers and has its cached values computed before
    /// the grid shows it.
    /// </summary>
    List<GeneratorSlotData> CreateGeneratorSlotDataList(List<ResourceGeneratorData> dataList)
    {
        var dataSlotList = dataList
            .ConvertAll(d => new GeneratorSlotData()
            {
                GeneratorData = d,
                OnClickUpgrade = OnClickGeneratorSlotUpgrade,
                OnClickUpgrade_10 = OnClickGeneratorSlotUpgrade_10,
                OnClickUpgrade_100 = OnClickGeneratorSlotUpgrade_100,
                OnClickDoubleBonus = OnClickGeneratorSlotDoubleBonus,
            });
        dataSlotList.ForEach(d => d.UpdateCahsedData());
        return dataSlotList;
    }

    List<CostumeSlotData> CreateCostumeSlotDataList(List<CostumeItemShopData> dataList)
    {
        return dataList
            .ConvertAll(d => new CostumeSlotData()
            {
                CostumeItemData = d,
                OnClickBuy = OnClickCostumeItemSlotBuy,
            });
    }

    /// <summary>
    /// GetTickIncome is a delegate, so each shop slot reads the live tick income sum rather than a
    /// value fixed when the slot was created.
    /// </summary>
    List<ShopSlotData> CreateShopSlotData(List<ShopItemData> dataList)
    {
        return dataList
            .ConvertAll(d => new ShopSlotData()
            {
                ShopItemData = d,
                GetTickIncome = () => UserManager.Inst.GetTickIncomeSum(),
                OnClickBuy = OnClickShopSlotBuy,
            });
    }

    /// <summary>
    /// Slot factory for generatorGrid: builds a slot from the generic prefab, binds its data and
    /// parents it under the UIGrid. The caller repositions the grid.
    /// </summary>
    GeneratorSlot CreateGeneratorSlot(GeneratorSlotData data)
    {
        var slot = GenericPrefab.Instantiate<GeneratorSlot>();
        slot.SetData(data, null, null);
        slot.transform.SetParentEx(generatorUIGrid.transform);
        return slot;
    }

    /// <summary>
    /// Delete callbacks destroy the slot's GameObject when a grid drops it.
    /// </summary>
    void DeleteGeneratorSlot(GeneratorSlot slot)
    {
        Destroy(slot.gameObject);
    }

    CostumeSlot CreateCostumeSlot(CostumeSlotData data)
    {
        var slot = GenericPrefab.Instantiate<CostumeSlot>();
        slot.SetData(data, null, null);
        slot.transform.SetParentEx(costumeUIGrid.transform);
        return slot;
    }

    void DeleteCostumeSlot(CostumeSlot slot)
    {
        Destroy(slot.gameObject);
    }

    ShopSlot CreateShopSlot(ShopSlotData data)
    {
        var slot = GenericPrefab.Instantiate<ShopSlot>();
        slot.SetData(data, null, null);
        slot.transform.SetParentEx(shopUIGrid.transform);
        return slot;
    }

    void DeleteShopSlot(ShopSlot slot)
    {
        Destroy(slot.gameObject);
    }

    void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Focus loss and pause both route to SetPause, whose state guard keeps a double report from
    /// saving twice.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        SetPause(!focus);
    }

    void OnApplicationPause(bool pause)
    {
        SetPause(pause);
    }

    bool pauseState = false;

    /// <summary>
    /// UserManager hears every report once it is initialized, but saving and resuming run only on a
    /// real change. Pausing saves. Resuming restarts the press and tick timers at now, then builds
    /// an init result so income for the time away goes through ProcessInitResult.
    /// </summary>
    public void SetPause(bool pause)
    {
        if (UserManager.Inst.IsInitialized())
        {
            UserManager.Inst.OnSetPause(pause);
        }

        if (pauseState == pause)
        {
            return;
        }

        pauseState = pause;

        if (pause)
        {
            UserManager.Inst.Save();
        }
        else
        {
            if (UserManager.Inst.IsInitialized())
            {
                var now = UserManager.Now;
                nextPressableTime = now;
                nextTickTime = now;
                var initRet = UserManager.Inst.CreateInitResult(now);

                ProcessInitResult(initRet);
            }
        }
    }

    /// <summary>
    /// Saves before the ad appears, then waits for the ad's outcome on a coroutine.
    /// </summary>
    public void ShowRewardedAd(Action complete, Action skip)
    {
        UserManager.Inst.Save();
        StartCoroutine(MainThreadADCall(complete, skip));
    }

    /// <summary>
    /// The ad callbacks only set flags, and this loop polls them at each end of frame. So complete
    /// or skip runs inside the coroutine on Unity's main thread, whatever thread reported the
    /// result. Any failure message leads to skip.
    /// </summary>
    IEnumerator MainThreadADCall(Action complete, Action skip)
    {
        var wait = true;
        var success = false;

        MELRATRA.Ads.RequestAndShowRewardedAD(() =>
        {
            success = true;
            wait = false;
        }, (msg) =>
        {
            wait = false;
        });

        while (wait)
        {
            yield return new WaitForEndOfFrame();
        }

        if (success)
        {
            complete();
        }
        else
        {
            skip();
        }
    }

    /// <summary>
    /// Pushes heart and gem amounts to the view, then builds the room props and the three grids.
    /// Start calls it only after the grids are constructed.
    /// </summary>
    void InitializeData()
    {
        var userManager = UserManager.Inst;
        var heartResource = userManager.GetHeartResource();
        var heartAmount = heartResource.Amount;
        view.ApplyBasicResourceAmount(heartAmount);

        var gemResource = userManager.GetGemResource();
        var gemAmount = gemResource.Amount;
        view.ApplyGemResourceAmount(gemAmount);
        
        InitRoomProps();
        InitGeneratorGrid();
        InitCostumeGrid();
        InitShopGrid();
    }

    void InitRoomProps()
    {
        // Room props are set from the highest generator id the user has reached.
        int maxGenId = UserManager.Inst.GetLastGeneratorId();
        roomUpgrade.InitRoomProps(maxGenId);
    }

    void InitGeneratorGrid()
    {
        var generatorDataList = UserManager.Inst.GetPassiveResourceGeneratorDataList();
        var generatorSlotList = CreateGeneratorSlotDataList(generatorDataList);
        generatorGrid.ApplyList(generatorSlotList);
        // Reposition runs after ApplyList, so the UIGrid lays out the slots just added.
        generatorUIGrid.Reposition();
    }

    void InitCostumeGrid()
    {
        var costumeDataList = UserManager.Inst.GetCostumeItemShopDataList();
        var costumeSlotList = CreateCostumeSlotDataList(costumeDataList);
        costumeSlotList.ForEach(d => d.UpdateCashedData());
        costumeGrid.ApplyList(costumeSlotList);
        costumeUIGrid.Reposition();
    }

    void InitShopGrid()
    {
        var shopDataList = UserManager.Inst.GetShopItemDataList();
        var shopSlotDataList = CreateShopSlotData(shopDataList);
        shopSlotDataList.ForEach(d => d.UpdateCashedData());
        shopGrid.ApplyList(shopSlotDataList);
        shopUIGrid.Reposition();
    }

    /// <summary>
    /// Setting normalizedTime to 1 before Play starts the clip at its end, so the UI snaps to open
    /// or closed without animating.
    /// </summary>
    private void InitOnOffAnimation(bool a_bOn)
    {
        if(a_bOn)
        {
            var aniState = m_aniUIOnOff[m_clipUIExpand.name];
            aniState.normalizedTime = 1;
            m_aniUIOnOff.Play(m_clipUIExpand.name);
        }
        else
        {
            var aniState = m_aniUIOnOff[m_clipUIOff.name];
            aniState.normalizedTime = 1;
            m_aniUIOnOff.Play(m_clipUIOff.name);
        }

        m_bExpandUI = a_bOn;
    }


    public PopupTrack GetPopupTrack()
    {
        return popupTrack;
    }

    /// <summary>
    /// Reads the amounts once and pushes them to the view, every generator and costume slot, and
    /// the tap skill frame, so the shown affordability matches current resources.
    /// </summary>
    public void OnChangeResource()
    {
        var userManager = UserManager.Inst;
        var heartResource = userManager.GetHeartResource();
        var heartAmount = heartResource.Amount;
        
        var gemResource = userManager.GetGemResource();
        var gemAmount = gemResource.Amount;
        
        var tapSkillProcessor = userManager.GetTapSkillProcessor();
        var tapLevel = tapSkillProcessor.TapGeneratorLevel;

        var costumeCount = userManager.GetCostumeCount();
        var costumeInventoryCapacity = userManager.GetCostumeInventoryCapacity();

        view.ApplyBasicResourceAmount(heartAmount);
        view.ApplyGemResourceAmount(gemAmount);
        generatorGrid.ForEach(slot => slot.ApplyState(heartAmount, tapLevel));
        costumeGrid.ForEach(slot => slot.ApplyState(heartAmount, tapLevel, costumeCount, costumeInventoryCapacity));
        tapSkillFrame.OnChangeResource();
    }

    /// <summary>
    /// Refreshes tap and tick income, including skill bonus, along with the costume inventory
    /// count.
    /// </summary>
    public void OnChangeIncome()
    {
        var userManager = UserManager.Inst;
        var tapIncome = userManager.GetTabIncome();
        var tickIncomeSum = userManager.GetTickIncomeSumWithSkillBonus();
        view.ApplyIncomeAmount(tapIncome, tickIncomeSum);

        var costumeCount = userManager.GetCostumeCount();
        var costumeInventoryCapacity = userManager.GetCostumeInventoryCapacity();
        view.ApplyCostumeInventoryCount(costumeCount, costumeInventoryCapacity);
    }

    /// <summary>
    /// After a multiplier change, generator cached values are recomputed and the achievement
    /// processor is initialized again from current user data.
    /// </summary>
    public void OnChangeIncomeMultiplier()
    {
        OnChangeIncome();
        tapSkillFrame.OnChangeIncomeMultiplier();
        generatorGrid.ForEach(s =>
        {
            s.GetData().UpdateCahsedData();
            s.InvalidateData();
        });
        
        achievementNotiProcessor.Initialize(UserManager.Inst);
    }

    /// <summary>
    /// Follow-up for any asset change: tutorial checks run and flush first, then the achievement
    /// notice state and status notices. If the result lists any tap skills, a cooldown recharge
    /// slot is unlocked.
    /// </summary>
    public void ProcessApplyGameAssetResult(UserManager.ApplyGameAssetResult result)
    {
        tutorialProcessor.CheckAndProcess(UserManager.Inst, tutorialProcessorView, this);
        tutorialProcessor.FlushProcessResult(this);
        achievementNotiProcessor.ApplyCondition(UserManager.Inst);
        achievementNotiRoot.SetActive(achievementNotiProcessor.GetNotiState());
        statusNotiFrame.ProcessApplyGameAssetResult(result);
        if (result.UserTapSkillList.Count > 0)
        {
            tapSkillFrame.UnlockActiveTapSkillCooltimeRechargeSlot();
        }
    }

    /// <summary>
    /// Upgrade flow shared by the 1, 10 and 100 handlers. The returned user generator replaces the
    /// slot's copy before caching and redraw, and costume slots recompute. Results and resources
    /// then refresh, shop slots recompute because they read tick income, and the room props get the
    /// new level.
    /// </summary>
    void OnClickGeneratorSlotUpgrade(GeneratorSlot slot, GeneratorSlotData data)
    {
        var ret = UserManager.Inst.UpgradeGenerator(data.GeneratorData);
        data.GeneratorData.UserResourceGenerator = ret.UserResourceGenerator;
        data.UpdateCahsedData();
        slot.InvalidateData();

        costumeGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });

        ProcessApplyGameAssetResult(ret.ApplyGameAssetResult);
        OnChangeResource();
        OnChangeIncome();
        shopGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });
        roomUpgrade.OnUpgradeResourceGenerator(data.GeneratorData.ResourceGenerator.ResourceGeneratorId,
            data.GeneratorData.UserResourceGenerator.Level);
    }

    /// <summary>
    /// Same flow as the single upgrade, through UpgradeGenerator_10.
    /// </summary>
    void OnClickGeneratorSlotUpgrade_10(GeneratorSlot slot, GeneratorSlotData data)
    {
        var ret = UserManager.Inst.UpgradeGenerator_10(data.GeneratorData);
        data.GeneratorData.UserResourceGenerator = ret.UserResourceGenerator;
        data.UpdateCahsedData();
        slot.InvalidateData();

        costumeGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });

        ProcessApplyGameAssetResult(ret.ApplyGameAssetResult);
        OnChangeResource();
        OnChangeIncome();
        shopGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });
        
        roomUpgrade.OnUpgradeResourceGenerator(data.GeneratorData.ResourceGenerator.ResourceGeneratorId,
            data.GeneratorData.UserResourceGenerator.Level);
    }

    /// <summary>
    /// Same flow as the single upgrade, through UpgradeGenerator_100.
    /// </summary>
    void OnClickGeneratorSlotUpgrade_100(GeneratorSlot slot, GeneratorSlotData data)
    {
        var ret = UserManager.Inst.UpgradeGenerator_100(data.GeneratorData);
        data.GeneratorData.UserResourceGenerator = ret.UserResourceGenerator;
        data.UpdateCahsedData();
        slot.InvalidateData();

        costumeGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });

        ProcessApplyGameAssetResult(ret.ApplyGameAssetResult);
        OnChangeResource();
        OnChangeIncome();
        shopGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });
        
        roomUpgrade.OnUpgradeResourceGenerator(data.GeneratorData.ResourceGenerator.ResourceGeneratorId,
            data.GeneratorData.UserResourceGenerator.Level);
    }

    /// <summary>
    /// Updates the slot, resources, income, shop slots and room props, then posts a notice carrying
    /// the generator's name.
    /// </summary>
    void OnClickGeneratorSlotDoubleBonus(GeneratorSlot slot, GeneratorSlotData data)
    {
        var ret = UserManager.Inst.UpgradeDoubleBonusGenerator(data.GeneratorData);
        data.GeneratorData.UserResourceGenerator = ret.UserResourceGenerator;
        data.UpdateCahsedData();
        slot.InvalidateData();

        OnChangeResource();
        OnChangeIncome();
        shopGrid.ForEach(s =>
        {
            s.GetData().UpdateCashedData();
            s.InvalidateData();
        });
        
        roomUpgrade.OnUpgradeResourceGenerator(data.GeneratorData.ResourceGenerator.ResourceGeneratorId,
            data.GeneratorData.UserResourceGenerator.Level);
        AddStatusNoti(StatusNotiSlotIconType.NOTI, string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000102), data.GeneratorData.ResourceGenerator.Name));
    }

    /// <summary>
    /// The purchase applies at once. The model swap and every refresh run in the callback given to
    /// FadeInOut.Fade, followed by the costume popup and two notices.
    /// </summary>
    void OnClickCostumeItemSlotBuy(CostumeSlot slot, CostumeSlotData data)
    {
        var ret = UserManager.Inst.BuyCostumeItem(data.CostumeItemData);
        FadeInOut.Fade(() =>
        {
            ChangeCostume(ret.CostumeItem);
            tapSkillFrame.OnBuyCostumeItem();

            costumeGrid.ForEach(s =>
            {
                s.GetData().UpdateCashedData();
                s.InvalidateData();
            });

            generatorGrid.ForEach(s =>
            {
                s.GetData().UpdateCahsedData();
                s.InvalidateData();
            });
            OnChangeResource();
            OnChangeIncome();
            ProcessApplyGameAssetResult(ret.ApplyGameAssetResult);
            popupTrack.Show(GetCostumePopup.Create(ret.CostumeItem));
            AddStatusNoti(StatusNotiSlotIconType.NOTI, GgUtil.GetSystemString(eSystemStringType.Common_3000105));
            AddStatusNoti(StatusNotiSlotIconType.COSTUME,
                string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000106), ret.CostumeItem.Name));
        }, Color.white, 0f, true);
    }

    /// <summary>
    /// Shop items cost a completed rewarded ad, and skipping the ad does nothing. The returned buy
    /// history is stored only when the item had none. Heart or gem notices appear only for positive
    /// gains.
    /// </summary>
    void OnClickShopSlotBuy(ShopSlot slot, ShopSlotData data)
    {
        ShowRewardedAd(() =>
        {
            var now = UserManager.Now;
            UserManager.BuyShopItemResult ret;
            ret = UserManager.Inst.BuyShopItem(now, data.ShopItemData);
            if (data.ShopItemData.UserShopItemBuyHistory == null)
            {
                data.ShopItemData.UserShopItemBuyHistory = ret.UserShopItemBuyHistory;
            }

            slot.InvalidateData();
            slot.ApplyState(now);

            ProcessApplyGameAssetResult(ret.ApplyGameAssetResult);

            if (ret.ApplyGameAssetResult.DeltaHeart > 0)
            {
                AddStatusNoti(StatusNotiSlotIconType.HEART,
                    string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000103),
                        ret.ApplyGameAssetResult.DeltaHeart.ToUIString()));
            }

            if (ret.ApplyGameAssetResult.DeltaGem > 0)
            {
                AddStatusNoti(StatusNotiSlotIconType.GEM,
                    string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000104),
                        ret.ApplyGameAssetResult.DeltaGem.ToString()));
            }
        }, () => { });
    }

    public void OnClickTapSkillTab()
    {
        // Each category tab is told which bottom menu type is now checked.
        view.CategoryTabList.ForEach(c => c.ApplyCheckedTab(UIView.BottomMenuCategoryType.Tab));
    }

    public void OnClickGeneratorTab()
    {
        view.CategoryTabList.ForEach(c => c.ApplyCheckedTab(UIView.BottomMenuCategoryType.Generator));
    }

    public void OnClickCostumeTab()
    {
        view.CategoryTabList.ForEach(c => c.ApplyCheckedTab(UIView.BottomMenuCategoryType.Costume));
    }

    public void OnClickShopTab()
    {
        view.CategoryTabList.ForEach(c => c.ApplyCheckedTab(UIView.BottomMenuCategoryType.Shop));
    }

    public void OnClickCostumeManagement()
    {
        var userManager = UserManager.Inst;
        // The popup receives this scene as its callback plus inventory and collection counts.
        // Collection capacity is the number of costumes in the table.
        var popupInitData = new CostumeManagementPopupInitData()
        {
            mainFrameCallback = this,
            costumeItemInventoryDataList = userManager.GetCostumeItemInventoryDataList(),
            currentUserCostumeItemId = userManager.GetCurrentUserCostumeId(),
            costumeCount = userManager.GetCostumeCount(),
            costumeInventoryCapacity = userManager.GetCostumeInventoryCapacity(),
            collectionCount = userManager.GetCollectionCount(),
            collectionCapacity = TableManager.Inst.GetCostumeItmeList().Count,
        };
        popupTrack.Show(CostumeManagementPopup.Create(popupInitData));
    }

    public void OnClickAchievement()
    {
        var userManager = UserManager.Inst;

        // Each completed achievement posts at most one notice, chosen by reward asset type and
        // key. Other reward kinds post nothing.
        var completeAchievementCallback =
            new Action<List<Table.Achievement>>((List<Table.Achievement> completeAchievementList) =>
            {
                foreach (var achievement in completeAchievementList)
                {
                    if (achievement.Reward.AssetType == DefineStruct.AssetType.ADD_RESOURCE && achievement.Reward.Key == 1)
                    {
                        AddStatusNoti(StatusNotiSlotIconType.HEART,
                            string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000103),
                                achievement.Reward.Value.ToUIString()));
                    }
                    else if (achievement.Reward.AssetType == DefineStruct.AssetType.ADD_RESOURCE && achievement.Reward.Key == 2)
                    {
                        AddStatusNoti(StatusNotiSlotIconType.GEM,
                            string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000104),
                                achievement.Reward.IntValue));
                    }
                    else if (achievement.Reward.AssetType == DefineStruct.AssetType.TAP_INCOME_MULTIPLIER)
                    {
                        AddStatusNoti(StatusNotiSlotIconType.NOTI,
                           string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000116), achievement.Reward.IntValue));
                    }
                    else if (achievement.Reward.AssetType == DefineStruct.AssetType.TOTAL_INCOME_MULTIPLIER)
                    {
                        AddStatusNoti(StatusNotiSlotIconType.NOTI,
                            string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000117), achievement.Reward.IntValue));
                    }
                }
            });

        popupTrack.Show(AchievementPopup.Create(this, userManager, completeAchievementCallback));
    }

    /// <summary> UI 접기 클릭 이벤트 </summary>
    public void OnClickClose()
    {
        // Collapsing plays the off clip and records that the UI is folded.
        m_aniUIOnOff.Play(m_clipUIOff.name);

        m_bExpandUI = false;
    }
    /// <summary> UI 펼치기 클릭 이벤트 </summary>
    public void OnClickExpand()
    {
        // Expanding plays the expand clip and records that the UI is open.
        m_aniUIOnOff.Play(m_clipUIExpand.name);

        m_bExpandUI = true;
    }

    public void OnClickInstagram()
    {
        Application.OpenURL("https://www.instagram.com/sample_profile");
    }

    public void Tutorial()
    {
        // Sets the tutorial state, starts YunaTalk and shows a one-button popup.
        UserManager.Inst.SetTutorial(1);
        yunaTalk.Initialize(TableManager.Inst);
        popupTrack.Show(CommonPopupOne.Create(GgUtil.GetSystemString(eSystemStringType.Tutorial_2000022), () => { }));
    }

    public void OnClickTutorialSkip()
    {
        
    }

    public void AddStatusNoti(StatusNotiSlotIconType iconType, string message)
    {
        // The overloads forward a plain, colored, timed or condition-bound notice to
        // statusNotiFrame.
        statusNotiFrame.AddNoti(iconType, message);
    }

    public void AddStatusNoti(StatusNotiSlotIconType iconType, string message, Color color)
    {
        statusNotiFrame.AddNoti(iconType, message, color);
    }

    public void AddStatusNoti(StatusNotiSlotIconType iconType, string message, DateTime notiFinish)
    {
        statusNotiFrame.AddNoti(iconType, message, notiFinish);
    }

    public void AddStatusNoti(StatusNotiSlotIconType iconType, string message, GameCondition gameCondition)
    {
        statusNotiFrame.AddNoti(iconType, message, gameCondition);
    }

    /// <summary>
    /// Replaces the model under yunaRoot with the costume prefab loaded from Resources. Materials
    /// pick a palette by the text after their last underscore: "hair_spine" uses C1, "hair_spine2"
    /// uses C2, and others keep their colors. All materials get _FRatio 0 so no fog carries over,
    /// and the new holder is wired to the model and the shared sound object.
    /// </summary>
    public void ChangeCostume(Table.CostumeItem costumeItem)
    {
        var prevYunaRoot = yunaRoot;
        if (yuna != null)
        {
            Destroy(yuna.gameObject);
            yuna = null;
        }

        var yunaObject = Instantiate(Resources.Load(costumeItem.PrefabPath)) as GameObject;
        yunaObject.transform.SetParentEx(prevYunaRoot);

        foreach (var mat in yunaObject.GetComponent<MeshRenderer>().sharedMaterials)
        {
            var splits = mat.name.Split('_');
            var suffix = splits.Last();

            if (string.Equals(suffix, "spine"))
            {
                mat.SetColor("_RColor", costumeItem.C1.RColor);
                mat.SetColor("_RBlack", costumeItem.C1.RBlack);
                mat.SetColor("_GColor", costumeItem.C1.GColor);
                mat.SetColor("_GBlack", costumeItem.C1.GBlack);
                mat.SetColor("_BColor", costumeItem.C1.BColor);
                mat.SetColor("_BBlack", costumeItem.C1.BBlack);
            }
            else if (string.Equals(suffix, "spine2"))
            {
                mat.SetColor("_RColor", costumeItem.C2.RColor);
                mat.SetColor("_RBlack", costumeItem.C2.RBlack);
                mat.SetColor("_GColor", costumeItem.C2.GColor);
                mat.SetColor("_GBlack", costumeItem.C2.GBlack);
                mat.SetColor("_BColor", costumeItem.C2.BColor);
                mat.SetColor("_BBlack", costumeItem.C2.BBlack);
            }

            mat.SetFloat("_FRatio", 0.0f);
        }

        yuna = yunaObject.GetComponent<YunaSoundHodler>();
        yuna.AnimatorObject = yunaObject;
        yuna.AudioObject = yunaSoundObject;
    }

    public void OnClickDebugPopup()
    {
        var debugPopup = DebugPopup.Create(popupTrack);
        popupTrack.Show(debugPopup);
    }

    public void PlaySoundLevelUp()
    {
        MELRATRA.Global.PlayUISound_LevelUp();
    }

    private void OnCollapsAllButtonEvent(GeneratorSlot _cGeneratorSlot)
    {
        // Sends the message to the grid and all its children along with the clicked slot.
        // DontRequireReceiver lets objects without the handler ignore it.
        generatorUIGrid.BroadcastMessage("OnEventCollapsAllButton", _cGeneratorSlot,SendMessageOptions.DontRequireReceiver);
    }
}
