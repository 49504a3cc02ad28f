/*
 * Trigger kinds; UPGRADE_TAPSKILL is the only member, at value 0.
 */
namespace Table
{
	public enum TriggerType
	{ 
		UPGRADE_TAPSKILL = 0,
	};
}
