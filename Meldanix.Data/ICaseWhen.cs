using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in ICaseWhen
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseWhen
	{
		/// <summary>
		/// Inputs value to left hand state for evaluation
		/// </summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(int value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(long value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(short value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(ushort value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(uint value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(ulong value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(decimal value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(double value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(DateTime value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(DateTimeOffset value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(string value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(char value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(bool value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		ICaseWhenLHS ConstantValue(Enum value);

		/// <summary>
		/// Inputs value to left hand state for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenLHS ConstantValue(float value);

		/// <summary>
		/// Inputs column value to left hand state for evaluation
		///</summary>
		/// <param name="column">input</param>
		ICaseWhenLHS Column(DatabaseColumn column);
	}

	/// <summary>
	/// Interface methods defined in ICaseWhenLHS
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseWhenLHS
	{
		/// <summary>
		/// Sets operator to equals sign
		/// </summary>
		ICaseWhenOperator Equals {get;}

		/// <summary>
		/// Sets operator to greater than sign
		/// </summary>
		ICaseWhenOperator GreaterThan{get;}

		/// <summary>
		/// Sets operator to less than sign
		/// </summary>
		ICaseWhenOperator LessThan{get;}

		/// <summary>
		/// Sets operator to greater than/equals sign
		/// </summary>
		ICaseWhenOperator GreaterThanEquals {get;}

		/// <summary>
		/// Sets operator to less than/equals sign
		/// </summary>
		ICaseWhenOperator LessThanEquals {get;}

		/// <summary>
		/// Sets operator for 'IS' null statement
		/// </summary>
		INullCheck Is {get;}

		/// <summary>
		/// Sets operator for 'IS NOT' null statement
		/// </summary>
		INullCheck IsNot {get;}
	}

	/// <summary>
	/// Interface methods defined in ICaseWhenOperator
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseWhenOperator
	{
		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		/// </summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(int value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(long value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(short value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(ushort value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(uint value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(ulong value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(decimal value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(double value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(DateTime value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(DateTimeOffset value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(string value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(char value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(bool value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		ICaseWhenRHS ConstantValue(Enum value);

		/// <summary>
		/// Passes another value to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="value">input</param>
		ICaseWhenRHS ConstantValue(float value);

		/// <summary>
		/// Passes another column to the right hand side of the statement for evaluation
		///</summary>
		/// <param name="column">input</param>
		ICaseWhenRHS Column(DatabaseColumn column);

		/// <summary>
		/// Placehold for value
		/// </summary>
		ICaseWhenRHS Value {get;}
	}

	/// <summary>
	/// Interface methods defined in ICaseWhenRHS
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseWhenRHS
	{
		/// <summary>
		/// Passes to then state for processing
		/// </summary>
		ISearchedThen Then {get;}
	}
}
