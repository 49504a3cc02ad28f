/*
 * Writes a notification's text, color and icons: static text for plain notices, a
 * minutes-and-seconds countdown for timed ones, and a current-of-target figure for conditions.
 */
using System;
using System.Collections.Generic;
using DefineStruct;
using UnityEngine;


[Serializable]
public class StatusNotiSlotView
{
	public List<StatusNotiSlotIconView> IconList;
	public UILabel Message;
	public void ApplyData(StatusNotiSlotData data)
	{
		this.Message.color = data.KeyColor;
		this.IconList.ForEach((i) => i.ApplyStatusNotiSlotIconType(data.IconType, data.KeyColor));

		if(data.MessageType == StatusNotiSlotMessageType.GAMECONDITION)
		{
			var currentCondition = data.GetCurrentCondition(data.GameCondition);
			ApplyCondition(data, currentCondition);
		}
		else if(data.MessageType == StatusNotiSlotMessageType.TIME)
		{
			// Shows the full duration; minutes are not wrapped into hours, so 3700 seconds prints
			// 61:40.
			var dur = data.Finish - data.Start;
			int sec = 0;
			int min = Math.DivRem((int)dur.TotalSeconds, 60, out sec);

			this.Message.text = string.Format("{0} - {1:00}:{2:00}", data.Message, min, sec);
		}
		else if(data.MessageType == StatusNotiSlotMessageType.NOTI)
		{
			this.Message.text = data.Message;
		}
	}

	public void ApplyNow(StatusNotiSlotData data, DateTime now)
	{
		this.Message.color = data.KeyColor;
		this.IconList.ForEach((i) => i.ApplyStatusNotiSlotIconType(data.IconType, data.KeyColor));

		// Time left until Finish, recomputed on each tick: 125 seconds left prints 02:05.
		var dur = data.Finish - now;
		int sec = 0;
		int min = Math.DivRem((int)dur.TotalSeconds, 60, out sec);

		this.Message.text = string.Format("{0} - {1:00}:{2:00}", data.Message, min, sec);
	}

	public void ApplyCondition(StatusNotiSlotData data, GameCondition currentCondition)
	{
		if(null == data)
		{
			return;
		}

		this.Message.color = data.KeyColor;
		this.IconList.ForEach((i) => i.ApplyStatusNotiSlotIconType(data.IconType, data.KeyColor));

		// Resource amounts use the big-integer value and other conditions use the int value. The
		// current figure is capped at the target, so 130 toward a target of 100 shows 100/100.
		if(data.GameCondition.ConditionType == ConditionType.RESOURCE_AMOUNT)
		{
			var min = System.Numerics.BigInteger.Min(data.GameCondition.Value, currentCondition.Value);
			this.Message.text = string.Format("{0} ({1}/{2})", data.Message, min.ToUIString(), data.GameCondition.Value.ToUIString());
		}
		else
		{
			var min = Math.Min(data.GameCondition.IntValue, currentCondition.IntValue);
			this.Message.text = string.Format("{0} ({1}/{2})", data.Message, min, data.GameCondition.IntValue);
		}
	}
}
