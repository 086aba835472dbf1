using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in ISearchedThen
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISearchedThen
	{
		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(int value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(long value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(short value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(ushort value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(uint value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(ulong value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(decimal value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(double value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(DateTime value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(DateTimeOffset value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(string value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(char value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(bool value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		ISearchedThenValue ConstantValue(Enum value);

		/// <summary>
		/// Returns value passed if previous 'when' is true
		/// </summary>
		/// <param name="value">value to be returned</param>
		ISearchedThenValue ConstantValue(float value);

		/// <summary>
		/// Returns column value passed if previous 'when' is true
		/// </summary>
		/// <param name="column">column to be returned</param>
		ISearchedThenValue Column(DatabaseColumn column);

		/// <summary>
		/// Placehold for value
		/// </summary>
		ISearchedThenValue Value {get;}
	}

	/// <summary>
	/// Interface methods defined in ISearchedThenValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISearchedThenValue
	{
		/// <summary>
		/// Begins use of simple case statement, passing value to the when statement to compare with the input searchExpression.
		/// </summary>
		ICaseWhen When {get;}

		/// <summary>
		/// Used as default else clause if when not when clause evaluates to true
		/// </summary>
		ICaseElse Else {get;}

		/// <summary>
		/// Ends the case statement
		/// </summary>
		ICaseEndSearch End {get;}
	}
}
