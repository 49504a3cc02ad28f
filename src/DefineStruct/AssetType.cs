/*
 * Kinds of asset change, numbered 0–6 without gaps; ADD_RESOURCE is the default zero.
 */
namespace DefineStruct
{
    public enum AssetType
    {
        ADD_RESOURCE = 0,
        RESOURCE_GENERATOR_LEVEL = 1,
        RESOURCE_GENERATOR_DOUBLE_INCOME_LEVEL = 2,
        TAP_INCOME_MULTIPLIER = 3,
        TOTAL_INCOME_MULTIPLIER = 4,
        TAPSKILL_LEVEL = 5,
        ADD_COSTUME = 6,
    }
}
