/// <summary>
/// Has only an empty constructor, so creating one has no effect.
/// </summary>
public class DailyEventProcessor
{
    public DailyEventProcessor()
    {

    }
}
