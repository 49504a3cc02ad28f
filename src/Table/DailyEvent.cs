/*
 * One daily event row, identified by its id, with the asset it grants.
 */
using DefineStruct;

namespace Table
{
    public class DailyEvent
    {
        public int DailyEventId;
        public GameAsset Reward;
    }
}
