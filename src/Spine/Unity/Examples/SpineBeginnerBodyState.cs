/*
 * Three body states for an example character; Idle is the default.
 */
namespace Spine.Unity.Examples {
	public enum SpineBeginnerBodyState { Idle, Running, Jumping }
}
