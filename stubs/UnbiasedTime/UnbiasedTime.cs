// Stand-in for the UnbiasedTime plugin (a clock that is not moved by changes to the device's
// clock; UserManager reads it). A plain stand-in: it answers the machine's local time, and its
// offset stays 0 because nothing here measures a difference between the clocks.
using System;

public class UnbiasedTime
{
    static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnbiasedTime();
            }
            return instance;
        }
    }

    /// <summary>Seconds the device clock is ahead of the unbiased time.</summary>
    public long timeOffset = 0;

    public DateTime Now()
    {
        return DateTime.Now.AddSeconds(-1.0 * timeOffset);
    }
}
