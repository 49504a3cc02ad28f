/*
 * Holds one notification together with the callbacks it uses to read the current time and current
 * condition values.
 */
using System;
using DefineStruct;
using UnityEngine;

public class StatusNotiSlotData
{
	public int Id;
	public StatusNotiSlotMessageType MessageType;
	public StatusNotiSlotIconType IconType;
	public string Message;
	public GameCondition GameCondition;
	public DateTime Start;
	public DateTime Finish;
	public Action OnExpired = null;
	public Func<DateTime> GetNow = null;
	public Func<GameCondition, GameCondition> GetCurrentCondition = null;
	public Color KeyColor = Color.white;

	/// <summary>
	/// A condition entry expires once the current value reaches its target; other entries expire
	/// when Finish is at or before the time the callback returns.
	/// </summary>
	public bool IsExpired()
	{
		if(this.MessageType == StatusNotiSlotMessageType.GAMECONDITION)
		{
			var value = GetCurrentCondition(this.GameCondition).Value;
			return this.GameCondition.Value <= value;
		}
		return Finish <= GetNow();
	}
}
