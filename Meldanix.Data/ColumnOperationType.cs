namespace Meldanix.Data
{
	/// <summary>
	/// Operations used to manipulate available database columns with values
	/// </summary>
	public enum ColumnOperationType
	{
		/// <summary>
		/// No operation specified. If this value is used, an exception will be thrown
		/// </summary>
		None = 0,
		/// <summary>
		/// Increments a value
		/// </summary>
		Increment,
		/// <summary>
		/// Keeps the current value for update statement
		/// </summary>
		Choose, 
		/// <summary>
		/// Decrements the value
		/// </summary>
		Decrement,
		/// <summary>
		/// Takes the bitwise "OR" value of the current value and the value to be or'ed with.
		/// </summary>
		BitwiseOr,
		/// <summary>
		/// Takes the bitwise "Compliment" value of the current value.
		/// </summary>
		BitwiseCompliment,
		/// <summary>
		/// Takes the bitwise "Exclusive OR" value of the current value and value to be used with.
		/// </summary>
		BitwiseXor
		
	}
}
