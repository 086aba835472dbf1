using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IElseState
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IElseState
	{
		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(int elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(long elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(short elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(ushort elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(ulong elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(uint elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(double elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(decimal elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(DateTime elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(DateTimeOffset elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(string elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(char elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(bool elseValue);
		
		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		IPostElse ConstantValue(Enum elseValue);

		/// <summary>
		/// Direct value to be returned if else statement is hit.
		/// </summary>
		/// <param name="elseValue">value to be returned</param>
		IPostElse ConstantValue(float elseValue);

		/// <summary>
		/// Passing value to else state.
		/// </summary>
		IPostElse Value {get;}

		/// <summary>
		/// Direct column value to be returned if else statement is hit.
		/// </summary>
		/// <param name="column">column to be returned</param>
		IPostElse Column(DatabaseColumn column);
	}
}
