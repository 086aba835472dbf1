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
		// Names WorkView's macro strings give a constraint wrapped in a group (the group takes the
		// parent scope, the constraint inside it the embedded one); no caller or data shows their
		// numbers, so they take unused ones.
		Parent = 10,
		Embedded = 11,
	}
}
