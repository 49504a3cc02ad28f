/*
 * One trigger row, linking a condition to the asset it grants.
 */
using DefineStruct;

namespace Table
{
    public class ResourceGeneratorUpgradeTrigger
    {
        public int ResourceGeneratorUpgradeTriggerId;
        public GameCondition Condition;
        public GameAsset Reward;
    }
}
