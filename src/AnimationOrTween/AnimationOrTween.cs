/// <summary>
/// This file contains settings used by TweenAnimation class.
/// Unfortunately you can't modify enums, so the solution is to put them in a separate file.
/// </summary>

using System;

namespace AnimationOrTween
{
	/// <summary>
	/// 아이디 숨기기
	/// </summary>

	[AttributeUsage (AttributeTargets.All, Inherited = false, AllowMultiple = false)]
	public class DoNotObfuscateNGUIAttribute : Attribute {}


	/// <summary>
	/// Direction that the animation should play.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum Direction
	{
		/// <summary>
		/// Values are signed so that negating Reverse gives Forward and the reverse; Toggle is zero
		/// and stays Toggle when negated.
		/// </summary>
		Reverse		= -1,
		Toggle		=  0,
		Forward		=  1,
	}

	/// <summary>
	/// Optional behaviour when disabling a tweening widget and then re-enabling it.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	/// <summary>
	/// Behaviour when tween finishes.
	/// </summary>

	[DoNotObfuscateNGUI]
	public enum DisableCondition
	{
		/// <summary>
		/// Numbers mirror Direction: -1 pairs with Reverse and 1 with Forward, so the two enums
		/// line up as integers.
		/// </summary>
		DisableAfterReverse		= -1,
		DoNotDisable			=  0,
		DisableAfterForward		=  1,
	}
}
