using System;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IDrivingColumnWhen
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IDrivingColumnWhen
	{
		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(int value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(long value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(short value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(ushort value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(uint value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(ulong value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(decimal value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(double value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(DateTime value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(DateTimeOffset value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(string value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(char value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(bool value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		/// <remarks>Lets enum values be used as constant values.</remarks>
		IWhenValue ConstantValue(Enum value);

		/// <summary>
		/// Supplies a value the driving column is compared with.
		/// </summary>
		/// <param name="value">value to compare with</param>
		IWhenValue ConstantValue(float value);

		/// <summary>
		/// Supplies a column the driving column is compared with.
		/// </summary>
		/// <param name="column">column to compare with</param>
		IWhenValue Column(DatabaseColumn column);

		/// <summary>
		/// Placeholder for a value supplied later
		/// </summary>
		IWhenValue Value {get;}
	}
}
