/*
 * One tap skill row: cost, upgrade cost, level limits, per-level growth of value and active time,
 * timing fields, and a required tap generator level.
 */
using DefineStruct;
using System.Numerics;

namespace Table
{
	public class TapSkill
	{
		public int SkillId;
		public string Name;
		public string Desc;
		public int MaxLevel;
		public BigInteger Cost;
		public BigInteger UpgradeCost;
		public int Value;
		public int AddValuePerLevel;
		public double IntervalMesureTime;
		public double ActiveSeconds;
		public double AddActiveSecondsPerLevel;
		public double DelaySeconds;
		public int RequiredTapGeneratorLevel;
		public string NotiDesc;
		public string IconSpriteName;
		
		public bool IsPassiveSkill()
		{
			// True only when DelaySeconds is exactly zero; this is independent of the interval
			// check below.
			return DelaySeconds == 0;
		}
		
		public bool IsIntervalSkill()
		{
			// Any positive IntervalMesureTime counts, so a skill can be both passive and interval.
			return IntervalMesureTime > 0;
		}
	}
}
