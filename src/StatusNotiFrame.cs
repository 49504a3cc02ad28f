/*
 * Keeps a sorted list of at most seven status notifications and mirrors it into a dynamic slot
 * grid. Each AddNoti overload builds an entry with a message type and lifetime, and AddData stamps
 * a rising id, then sorts, trims and applies the list. OnTick refreshes countdown slots.
 * ProcessApplyGameAssetResult refreshes condition slots and drops the met ones, and slots call
 * RemoveExpiredData when their fade-out ends. Initialize must run before any other call, since it
 * creates the list and the grid.
 */
using System;
using System.Collections.Generic;
using DefineStruct;
using UnityEngine;

public class StatusNotiFrame : MonoBehaviour
{
	[SerializeField]
	private UIGrid statusNotiUIGrid;
	private SceneUnityDynamicSlot<StatusNotiSlotData, StatusNotiSlot>.Grid statusNotiGrid;

	private List<StatusNotiSlotData> statusNotiSlotData;

	private MainFrameCallback mainFrameCallback;
	/// <summary>
	/// Id for the next entry; it rises by one per add, and the sort uses it to break ties toward
	/// newer entries.
	/// </summary>
	private int candidateId;

	public void Initialize(MainFrameCallback mainFrameCallback)
	{
		this.mainFrameCallback = mainFrameCallback;
		statusNotiSlotData = new List<StatusNotiSlotData>();
		statusNotiGrid = new SceneUnityDynamicSlot<StatusNotiSlotData, StatusNotiSlot>.Grid(CreateStatusNotiSlot, DestroyStatusNotiSlot, null);

		candidateId = 0;
	}

	#region add data interface
	/// <summary>
	/// Plain notice shown for 8 seconds in white.
	/// </summary>
	public void AddNoti(StatusNotiSlotIconType iconType, string message)
	{
		var now = UserManager.Now;
		var data = new StatusNotiSlotData()
		{
			Id = candidateId,
			MessageType = StatusNotiSlotMessageType.NOTI,
			IconType = iconType,
			Message = message,
			KeyColor = Color.white,
			GameCondition = null,
			Start = now,
			Finish = now.AddSeconds(8),
			OnExpired = RemoveExpiredData,
			GetNow = () => UserManager.Now,
			GetCurrentCondition = (c) => UserManager.Inst.GetCondition(c.ConditionType, c.Key)
		};
		AddData(data);
	}

	/// <summary>
	/// The same 8-second notice, with a caller-chosen color for the text and the tintable icons.
	/// </summary>
	public void AddNoti(StatusNotiSlotIconType iconType, string message, Color color)
	{
		var now = UserManager.Now;
		var data = new StatusNotiSlotData()
		{
			Id = candidateId,
			MessageType = StatusNotiSlotMessageType.NOTI,
			IconType = iconType,
			Message = message,
			KeyColor = color,
			GameCondition = null,
			Start = now,
			Finish = now.AddSeconds(8),
			OnExpired = RemoveExpiredData,
			GetNow = () => UserManager.Now,
			GetCurrentCondition = (c) => UserManager.Inst.GetCondition(c.ConditionType, c.Key)
		};
		AddData(data);
	}

	/// <summary>
	/// Countdown notice that lasts until notiFinish.
	/// </summary>
	public void AddNoti(StatusNotiSlotIconType iconType, string message, DateTime notiFinish)
	{
		var now = UserManager.Now;
		var data = new StatusNotiSlotData()
		{
			Id = candidateId,
			MessageType = StatusNotiSlotMessageType.TIME,
			IconType = iconType,
			Message = message,
			KeyColor = Color.white,
			GameCondition = null,
			Start = now,
			Finish = notiFinish,
			OnExpired = RemoveExpiredData,
			GetNow = () => UserManager.Now,
			GetCurrentCondition = (c) => UserManager.Inst.GetCondition(c.ConditionType, c.Key)
		};
		AddData(data);
	}

	/// <summary>
	/// Progress notice toward a condition target; Finish equals Start because this entry expires
	/// when the condition is met, not by time.
	/// </summary>
	public void AddNoti(StatusNotiSlotIconType iconType, string message, GameCondition gameCondition)   
	{
		var now = UserManager.Now;
		var data = new StatusNotiSlotData()
		{
			Id = candidateId,
			MessageType = StatusNotiSlotMessageType.GAMECONDITION,
			IconType = iconType,
			Message = message,
			KeyColor = new Color(1.0f, 1.0f, 0.5f),
			GameCondition = gameCondition,
			Start = now,
			Finish = now,
			OnExpired = RemoveExpiredData,
			GetNow = () => UserManager.Now,
			GetCurrentCondition = (c) => UserManager.Inst.GetCondition(c.ConditionType, c.Key)
		};
		AddData(data);
	}
	#endregion

	public void OnTick(DateTime now)
	{
		statusNotiGrid.ForEach(s => s.OnTick(now));
	}

	public void ProcessApplyGameAssetResult(UserManager.ApplyGameAssetResult result)
	{
		statusNotiGrid.ForEach(s => s.OnProcessApplyGameAssetResult());
		RemoveExpiredData();
	}

	/// <summary>
	/// Drops every countdown entry, then re-sorts the list and reapplies the grid.
	/// </summary>
	public void OnClearSkillEffectEvent()
	{
		statusNotiSlotData.RemoveAll((s) => s.MessageType == StatusNotiSlotMessageType.TIME);
		statusNotiSlotData.Sort(CompareStatusNotiSlotData);
		statusNotiGrid.ApplyList(statusNotiSlotData);
	}

	private void AddData(StatusNotiSlotData data)
	{
		// Incremented after the entry has taken the old value, so ids start at 0.
		candidateId++;

		statusNotiSlotData.Add(data);
		statusNotiSlotData.Sort(CompareStatusNotiSlotData);

		// Only the first seven after sorting are kept, so the lowest-ranked entries are discarded,
		// possibly including the one just added.
		if(statusNotiSlotData.Count > 7)
		{
			statusNotiSlotData.RemoveRange(7, statusNotiSlotData.Count - 7);
		}
		statusNotiGrid.ApplyList(statusNotiSlotData);
		statusNotiUIGrid.Reposition();
	}

	private StatusNotiSlot CreateStatusNotiSlot(StatusNotiSlotData data)
	{
		var ret = GenericPrefab.Instantiate<StatusNotiSlot>();

		ret.SetData(data);
		ret.transform.SetParentEx(statusNotiUIGrid.transform);

		return ret;
	}

	private void DestroyStatusNotiSlot(StatusNotiSlot slot)
	{
		UnityEngine.Object.Destroy(slot.gameObject);
	}

	/// <summary>
	/// Orders by message type in enum order, then by newest Start first, then by highest id first.
	/// </summary>
	int CompareStatusNotiSlotData(StatusNotiSlotData l, StatusNotiSlotData r)
	{
		int compareValueMessageType = l.MessageType.CompareTo(r.MessageType);
		if (0 != compareValueMessageType)
		{
			return compareValueMessageType;
		}

		int compareValueStart = r.Start.CompareTo(l.Start);
		if (0 != compareValueStart)
		{
			return compareValueStart;
		}
		
		return r.Id.CompareTo(l.Id);
	}

	/// <summary>
	/// Also handed to every entry as OnExpired, so a slot whose fade-out finishes calls back here.
	/// </summary>
	void RemoveExpiredData()
	{
		statusNotiSlotData.RemoveAll((s) => s.IsExpired());
		statusNotiSlotData.Sort(CompareStatusNotiSlotData);
		statusNotiGrid.ApplyList(statusNotiSlotData);
	}
}
