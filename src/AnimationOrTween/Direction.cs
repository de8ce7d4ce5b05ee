namespace AnimationOrTween
{
	/// <summary>
	/// Type of animation.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed so a direction can be negated: Reverse is -Forward.
		/// </summary>
		Reverse		=-1,
		Toggle		= 0,
		Forward		= 1,
	}
}
