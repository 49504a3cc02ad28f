/// <summary>
/// Message kinds for a status slot: GAMECONDITION, TIME or NOTI.
/// </summary>
public enum StatusNotiSlotMessageType
{
    GAMECONDITION,
    TIME,
    NOTI
}
