namespace com.branevia.transitions {
	/// <summary>
	/// Easing function: the value at time t of a change c from b lasting d.
	/// </summary>
	/// <param name='t'>
	/// The Time
	/// </param>
	/// <param name='b'>
	/// The Beginning
	/// </param>
	/// <param name='c'>
	/// The Change
	/// </param>
	/// <param name='d'>
	/// The Duration
	/// </param>
	public delegate float Transition( float t, float b, float c, float d );
}
