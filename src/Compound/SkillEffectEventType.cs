/*
 * Phases of a skill effect event: start, interval and finish.
 */
namespace Compound
{
    public enum SkillEffectEventType
    {
        START,
        INTERVAL,
        FINISH
    }
}
