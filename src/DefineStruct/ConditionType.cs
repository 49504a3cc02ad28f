/*
 * Condition kinds are numbered 0–9 with no gaps, so each stored number maps to exactly one member;
 * TAPCOUNT is the default zero.
 */
namespace DefineStruct
{
    public enum ConditionType
    {
        TAPCOUNT = 0,
        TAPSKILL_ACTIVE_COUNT = 1,
        GENERATOR_LEVEL = 2,
        GENERATOR_DOUBLE_INCOME_LEVEL = 3,
        PASSIVE_GENERATOR_LEVEL_SUM = 4,
        NON_IDLE_TIME = 5,
        RESOURCE_AMOUNT = 6,
        ACCUMULATED_COSTUME_COUNT = 7,
        ACCUMULATED_SHOW_REWARDED_AD = 8,
        ACCUMULATED_ATTEND_DAY = 9,
    }
}
