/*
 * Advances the player through a table of tutorial quests, queuing status notices and popups as
 * quests complete and then showing them. Initialize loads the quest table and reads the player's
 * quest id. When that id is in the table, Initialize runs CheckAndProcess and FlushProcessResult
 * once. CheckAndProcess completes the current quest when the user's condition value reaches the
 * target, writes the next id to UserManager and repeats, but it only queues output.
 * FlushProcessResult shows the queued popups in order and posts the notices after the last one
 * closes. TutorialProcessorView receives the current quest id after each step and passes it to
 * every unlock and guide entry, which toggle or create scene objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Table;

public class TutorialProcessor
{
    /// <summary>
    /// Keyed by TutorialQuestId; ToDictionary throws if the table repeats an id.
    /// </summary>
    private Dictionary<int, TutorialQuest> tutorialQuestMap;
    /// <summary>
    /// Queued by CheckAndProcess and posted, then cleared, by FlushStateNoti.
    /// </summary>
    private List<NotiCached> notiCachedList;
    private List<TutorialQuestPopupInfo> popupCachedList;

    /// <summary>
    /// The quest matching the player's stored id, or null once that id is past the table; active
    /// mirrors whether it is set.
    /// </summary>
    private TutorialQuest currentTutorialQuestCash;
    private int currentNotiTutorialQuestId; // 기존 로직이랑 똑같이 튜토 다음 퀘스트로 갈때만 발현되도록 유지하기 위해서 사용.

    private bool active;
    /// <summary>
    /// Set on Initialize and whenever new results are queued; FlushProcessResult does nothing while
    /// it is false.
    /// </summary>
    private bool needFlushFlag;

    public void Initialize(TableManager tableManager, UserManager userManager, TutorialProcessorView view, MainFrameCallback mainFrameCallback)
    {
        needFlushFlag = true;
        tutorialQuestMap = tableManager.GetTutorialQuestList().ToDictionary(t => t.TutorialQuestId);
        notiCachedList = new List<NotiCached>();
        popupCachedList = new List<TutorialQuestPopupInfo>();
        // When the stored id is not in the table, the tutorial counts as finished and nothing is
        // checked or shown.
        active = ReadTutorialState(userManager, mainFrameCallback);
        if (active)
        {
            CheckAndProcess(userManager, view, mainFrameCallback);
            FlushProcessResult(mainFrameCallback);
        }
        // With no current quest the view gets 100, so every unlock entry with a lower QuestId
        // switches on unless it is Inverse.
        int curTutorialQuestId = 100;
        if (currentTutorialQuestCash != null)
        {
            curTutorialQuestId = currentTutorialQuestCash.TutorialQuestId;
        }
        view.ApplyCurrentTutorialQuestId(curTutorialQuestId);
    }

    public void CheckAndProcess(UserManager userManager, TutorialProcessorView view, MainFrameCallback mainFrameCallback)
    {
        // active being true means currentTutorialQuestCash is set, since ReadTutorialState sets
        // both together.
        if (!active) { return; }
        DefineStruct.GameCondition targetCondition = currentTutorialQuestCash.Condition;
        DefineStruct.GameCondition userCondition = userManager.GetCondition(targetCondition.ConditionType, targetCondition.Key);
        // Stops while the user's value for the quest's condition type and key is below the target;
        // an equal or higher value completes the quest.
        if (targetCondition.Value > userCondition.Value) { return; }

        // 현재 퀘스트 완료;
        if (!string.IsNullOrEmpty(currentTutorialQuestCash.CompleteDesc))
        {
            NotiCached finishedQuest = new NotiCached();
            finishedQuest.Desc = currentTutorialQuestCash.CompleteDesc;
            finishedQuest.Color = Color.magenta;
            notiCachedList.Add(finishedQuest);
        }
        NotiCached nextQuest = new NotiCached();
        // The system string is formatted with the just-completed quest's own Desc.
        nextQuest.Desc = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000118), currentTutorialQuestCash.Desc);
        nextQuest.Color = new Color(1f, 1, 0.5f);
        notiCachedList.Add(nextQuest);

        if (currentTutorialQuestCash.PopupInfo != null)
        {
            popupCachedList.Add(currentTutorialQuestCash.PopupInfo);
        }
        // Advances the stored id by one and rereads state; if the next quest's condition is
        // already met, the recursive call completes it too, so several quests can finish in one
        // call. Past the last id in the table, active turns false.
        userManager.SetTutorial(currentTutorialQuestCash.TutorialQuestId + 1);
        needFlushFlag = true;
        active = ReadTutorialState(userManager, mainFrameCallback);
        if (active)
        {
            CheckAndProcess(userManager, view, mainFrameCallback);
        }

        int curTutorialQuestId = 100;
        if (currentTutorialQuestCash != null)
        {
            curTutorialQuestId = currentTutorialQuestCash.TutorialQuestId;
        }
        view.ApplyCurrentTutorialQuestId(curTutorialQuestId);
    }

    public void FlushProcessResult(MainFrameCallback mainFrameCallback)
    {
        if (!needFlushFlag) { return; }
        needFlushFlag = false;

        int popupCount = popupCachedList.Count;
        if (popupCachedList.Count > 0)
        {
            PopupTrack popupTrack = mainFrameCallback.GetPopupTrack();
            float openDelay = 0f;
            for (int i = 0; i < popupCount; ++i)
            {
                TutorialQuestPopupInfo popupInfo = popupCachedList[i];
                string title = popupInfo.Message;
                string message = popupInfo.Message2;
                Action handle = null;
                // Only the last popup's close handler posts the status notices, so they appear
                // after the whole chain of popups.
                if (i == popupCount - 1)
                {
                    handle = () => { FlushStateNoti(mainFrameCallback); }; // 마지막 팝업이 종료된 다음에 상태창을 띄운다
                }
                else { handle = () => { }; }

                var guideIconSpriteName = popupInfo.DoubleBonusGuidIconSpriteName;
                // Entries with a guide icon sprite use the double-bonus guide popup, which also
                // shows Message2; the others show only Message.
                if (string.IsNullOrEmpty(guideIconSpriteName))
                {
                    popupTrack.Add(CommonPopupOne.Create(title, handle));
                }
                else
                {
                    popupTrack.Add(DoubleBonusGuidePopup.Create(guideIconSpriteName, title, message, handle));
                }
                // Each pass overwrites the delay, so only the last popup's OpenDelay decides how
                // long the track waits before starting.
                openDelay = popupInfo.OpenDelay;
            }
            // Cleared before the track starts, so a later flush does not show these popups again.
            popupCachedList.Clear();
            if (openDelay > 0)
            {
                CoroutineTaskManager.RunDeferred(new WaitForSeconds(openDelay), () =>
                {
                    popupTrack.StartTrack();
                });
            }
            else
            {
                popupTrack.StartTrack();
            }
        }
        else
        {
            // With no popups, the notices are posted at once.
            FlushStateNoti(mainFrameCallback);
        }
    }



    #region PRIVATE METHOD
    private void FlushStateNoti(MainFrameCallback mainFrameCallback)
    {
        if (notiCachedList.Count > 0)
        {
            foreach (var _item in notiCachedList)
            {
                mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, _item.Desc, _item.Color);
            }
            notiCachedList.Clear();
        }

        // currentNotiTutorialQuestId starts at 0 and current quest ids are at least 1, so the
        // first flush with a current quest always posts it; after that, each quest's Desc is
        // posted only once.
        if (currentTutorialQuestCash != null && currentNotiTutorialQuestId != currentTutorialQuestCash.TutorialQuestId)
        {
            currentNotiTutorialQuestId = currentTutorialQuestCash.TutorialQuestId;
            mainFrameCallback.AddStatusNoti(StatusNotiSlotIconType.NOTI, currentTutorialQuestCash.Desc, currentTutorialQuestCash.Condition);
        }
    }

    private bool ReadTutorialState(UserManager userManager, MainFrameCallback mainFrameCallback)
    {
        // Ids below 1, such as the 0 of a new save, are read as quest 1.
        int questId = Math.Max(1, userManager.GetTutorialQuestId());
        currentTutorialQuestCash = null;
        // TryGetValue leaves null when the id is missing, so the method returns false.
        tutorialQuestMap.TryGetValue(questId, out currentTutorialQuestCash); return currentTutorialQuestCash != null;
    }



    #endregion PRIVATE METHOD

    /// <summary>
    /// Text and color of one queued status notice.
    /// </summary>
    public class NotiCached
    {
        public string Desc = string.Empty;
        public Color Color = Color.white;
    }
}

/// <summary>
/// TutorialProcessor와 분리된 이유는 튜토리얼이 완전히 종료된 상태에서도 계속 실행되어야 하기 때문
/// </summary>
[Serializable]
public class TutorialProcessorView
{
    public List<TutorialQuestUnlock> UnlockList;
    public List<TutorialQuestGuide> GuideList;

    /// <summary>
    /// 강제적으로 튜토리얼 컨텐츠를 해금시킬 때, TutorialQuestUnlock에서 필요한 튜토리얼 퀘스트ID 넘겨줄 때 사용합니다.
    /// </summary>
    public void ApplyCurrentTutorialQuestId(int tutorialQuestId)
    {
        // Called from Initialize even when the tutorial is finished, and after every advance, so
        // unlock and guide objects follow the current id.
        UnlockList.ForEach(u => { u.ApplyCompleteTutorialQuestId(tutorialQuestId); });
        GuideList.ForEach(g => { g.ApplyGuideTutorialQuestId(tutorialQuestId); });
    }
}

[Serializable]
public class TutorialQuestGuide
{
    public int QuestId;
    public string ParentPath = string.Empty;
    public GameObject Root;
    /// <summary>
    /// The single spawned copy of Root, kept so it can be destroyed when the quest changes and is
    /// not spawned twice.
    /// </summary>
    private GameObject instance;
    public void ApplyGuideTutorialQuestId(int tutorialQuestId)
    {
        if (QuestId == tutorialQuestId)
        {
            // If the parent is missing now, or a copy already exists, one retry runs at the end of
            // the frame; its own instance check keeps an existing copy from being duplicated.
            GameObject tempParent = GameObject.Find(ParentPath);
            if (tempParent != null && instance == null)
            {
                instance = GameObject.Instantiate(Root);
                instance.transform.SetParentEx(tempParent.transform);
            }
            else
            {
                CoroutineTaskManager.RunDeferred(new WaitForEndOfFrame(), () =>
                {
                    GameObject parent = GameObject.Find(ParentPath);
                    if (parent != null && instance == null)
                    {
                        instance = GameObject.Instantiate(Root);
                        instance.transform.SetParentEx(parent.transform);
                    }
                });
            }
        }
        else
        {
            // Any other quest id removes the guide.
            if (instance != null)
            {
                GameObject.Destroy(instance);
                instance = null;
            }
        }
    }
}

[Serializable]
public class TutorialQuestUnlock
{
    public int QuestId;
    public bool Inverse = false;
    public GameObject Root;
    public void ApplyCompleteTutorialQuestId(int tutorialQuestId)
    {
        // Entries unlock once the current quest is past QuestId: QuestId 3 is active at id 4 and
        // inactive at id 3. Inverse hides the object at those same ids instead.
        bool activeFlag = this.QuestId < tutorialQuestId;
        if (Inverse)
        {
            Root.SetActive(!activeFlag);
        }
        else
        {
            Root.SetActive(activeFlag);
        }
    }
}
