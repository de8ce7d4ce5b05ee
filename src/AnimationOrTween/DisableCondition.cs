namespace AnimationOrTween
{
	/// <summary>
	/// Possible modes of disabling the target components of UIButtonActivate.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 after Reverse, 1 after Forward.
		/// </summary>
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
