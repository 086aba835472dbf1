using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IThenStart
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IThenStart
	{
		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		/// </summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(int thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(long thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(short thenValue);	
		
		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(ushort thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(uint thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(ulong thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(decimal thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(double thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(DateTime thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(DateTimeOffset thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(string thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(char thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(bool thenValue);
		
		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		IThenValue ConstantValue(Enum thenValue);

		/// <summary>
		/// Supply a constant value as the returned statement from a case statement.
		///</summary>
		/// <param name="thenValue">value to be returned</param>
		IThenValue ConstantValue(float thenValue);

		/// <summary>
		/// Supply a column as the returned statement from a case statement.
		///</summary>
		/// <param name="thenColumn">column to be returned</param>
		IThenValue Column(DatabaseColumn thenColumn);

		/// <summary>
		/// Supply an X value to the existing case statement
		///</summary>
		IThenValue Value {get;}
	}

	/// <summary>
	/// Interface methods defined in IThenValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IThenValue
	{
		/// <summary>
		/// Passes to when to keep evaluation going to potentially handle the next desired return statement
		///</summary>
		IDrivingColumnWhen When {get;}

		/// <summary>
		/// Passes to else to handle the default return statement
		///</summary>
		IElseState Else {get;}

		/// <summary>
		/// Ends the case statement
		///</summary>
		IEndCase End {get;}
	}
}
