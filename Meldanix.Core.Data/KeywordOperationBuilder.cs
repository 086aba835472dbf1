/*
 * Builds a SQL operation by collecting its text in a shared StringBuilder and its typed parameters
 * in a list, kept in the order they are added. Text arrives through chainable Append calls or
 * direct use of Builder. Values arrive through the AddParam methods. CreateOperation then hands
 * both to a CompiledOperation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Provides a variety of utility methods for constructing SQL operation queries.
	/// </summary>
	internal class KeywordOperationBuilder
	{
		/// <summary>
		/// A null value is stored as DBNull.Value, and numeric and date parameters always get
		/// length 0; the next three methods follow the same pattern.
		/// </summary>
		internal void AddParamDecimal(decimal? value)
		{
			if (value == null)
				_parameters.Add(new ParameterInfo(DataType.Decimal, 0, DBNull.Value));
			else
				_parameters.Add(new ParameterInfo(DataType.Decimal, 0, value.Value));
		}

		internal void AddParamDate(DateTime? value)
		{
			if (value == null)
				_parameters.Add(new ParameterInfo(DataType.Date, 0, DBNull.Value));
			else
				_parameters.Add(new ParameterInfo(DataType.Date, 0, value.Value));
		}

		internal void AddParamFloat(double? value)
		{
			if (value == null)
				_parameters.Add(new ParameterInfo(DataType.Float, 0, DBNull.Value));
			else
				_parameters.Add(new ParameterInfo(DataType.Float, 0, value.Value));
		}

		internal void AddParamInteger(long? value)
		{
			if (value == null)
				_parameters.Add(new ParameterInfo(DataType.Integer, 0, DBNull.Value));
			else
				_parameters.Add(new ParameterInfo(DataType.Integer, 0, value.Value));
		}

		/// <summary>
		/// Always adds an Alpha parameter, whatever the keyword's data type; only the length comes
		/// from the keyword type. Example: an unencrypted Alpha keyword with DataLength 40 gives
		/// length 40, while Float, Integer, SmartLookup or any unlisted type keeps 0.
		/// </summary>
		internal void AddParamString(string value, Meldanix.Keywords.IKeywordType kwdType)
		{
			long fieldLength = 0;
			switch (kwdType.DataType)
			{
				case Meldanix.Keywords.KeywordDataType.Alpha:
				case Meldanix.Keywords.KeywordDataType.AlphaMixedCase:
				case Meldanix.Keywords.KeywordDataType.Currency:
				case Meldanix.Keywords.KeywordDataType.Date:
					fieldLength = kwdType.DataLength;

					// Always reset to 0 when encrypted (even when the data
					// length is 0). SQL-SERVER will raise error 220
					// (Arithmetic overflow error for data type varchar...)
					if (kwdType.IsEncrypted)
						fieldLength = 0;
					break;
				case Meldanix.Keywords.KeywordDataType.Float:
				case Meldanix.Keywords.KeywordDataType.Integer:
				case Meldanix.Keywords.KeywordDataType.SmartLookup:
					break;
			}

			if (value == null)
			{
				_parameters.Add(new ParameterInfo(DataType.Alpha, fieldLength,
					DBNull.Value));
			}
			else
			{
				_parameters.Add(new ParameterInfo(DataType.Alpha, fieldLength,
					value));
			}
		}

		/// <summary>
		/// Each overload returns this builder so calls can be chained, for example Append("x =
		/// ").Append(5).
		/// </summary>
		internal KeywordOperationBuilder Append(string val)
		{
			Builder.Append(val);
			return this;
		}

		internal KeywordOperationBuilder Append(long val)
		{
			Builder.Append(val);
			return this;
		}

		internal KeywordOperationBuilder Append(char val)
		{
			Builder.Append(val);
			return this;
		}

		/// <summary>
		/// Pairs the accumulated text with the parameters in the order they were added.
		/// </summary>
		internal CompiledOperation CreateOperation()
		{
			return new CompiledOperation(Builder, _parameters);
		}

		/// <summary>
		/// Internal, so callers in the assembly can also write to it directly, alongside Append.
		/// </summary>
		internal StringBuilder Builder = new StringBuilder(128);
		private List<ParameterInfo> _parameters = new List<ParameterInfo>(8);
	}

}
