using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in ICaseElse
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseElse
	{
		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(int value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(long value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(short value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(ushort value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(uint value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(ulong value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(decimal value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(double value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(DateTime value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(DateTimeOffset value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(string value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(char value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(bool value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		/// <remarks>Needed for passing enum values as constant values.</remarks>
		ICaseElseValue ConstantValue(Enum value);

		/// <summary>
		/// Passes input value to the else state
		/// </summary>
		/// <param name="value">input</param>
		/// <returns>value to be compared with in when statement</returns>
		ICaseElseValue ConstantValue(float value);

		/// <summary>
		/// Placehold for value
		/// </summary>
		ICaseElseValue Value {get;}

		/// <summary>
		/// Passes column to the else state
		/// </summary>
		/// <param name="column">column to be compared with in when statement</param>
		ICaseElseValue Column(DatabaseColumn column);
	}

	/// <summary>
	/// Interface methods defined in ICaseElseValue
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ICaseElseValue
	{
		/// <summary>
		/// Ends search state
		/// </summary>
		ICaseEndSearch End {get;}
	}
}
