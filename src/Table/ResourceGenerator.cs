using DefineStruct;
using System.Numerics;

namespace Table
{
    /// <summary>
    /// Table row for a generator. Income and Cost are the level 1 values; the two fields with
    /// defaults are left out by every row of TableManager, so all generators share them.
    /// </summary>
    public class ResourceGenerator
    {
        public int ResourceGeneratorId;
        public string Name;
        public string Desc;
        public GeneratorType Type;
        public int ResourceId;
        public BigInteger Income;
        public BigInteger Cost;
        public double delaySeconds;
        public string IconSpriteName;
        public int RequiredTapGeneratorLevel;
        /// <summary>
        /// Cost of each level in percent of the one before it.
        /// </summary>
        public int CostWelfarePercent = 110;
        /// <summary>
        /// Levels per double income step.
        /// </summary>
        public int IncomeDoubleIntervalLevel = 25;
    }
}
