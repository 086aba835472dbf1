namespace Meldanix.Data
{
	/// <summary>
	/// The scope for parenthesis matching on constraints
	/// </summary>
	public enum ConstraintScope
	{
		/// <summary>
		/// There is no scoping
		/// </summary>
		None = 0,
		/// <summary>
		/// Begins a scope
		/// </summary>
		BeginScope = 1,
		/// <summary>
		/// Ends a scope
		/// </summary>
		EndScope = 2,
		// Other names callers give the opening and the closing parenthesis.
		Open = BeginScope,
		OpenParenthesis = BeginScope,
		On = BeginScope,
		Close = EndScope,
		CloseWhereParenthesis = EndScope,
		Off = EndScope,
		Begin = 3,
		Both = 4,
		End = 5,
		FilterDataSetOnly = 6,
		FilterExecutionOnly = 7,
		Left = 8,
		Right = 9,
	}
}
