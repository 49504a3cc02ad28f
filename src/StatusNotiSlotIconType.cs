/// <summary>
/// Icon kinds passed with each AddStatusNoti call, valued zero to three.
/// </summary>
public enum StatusNotiSlotIconType
{
    NOTI,
    COSTUME,
    GEM,
    HEART
}
