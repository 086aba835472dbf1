using Meldanix.Unity;
using System;
using System.Data.Common;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
	/// <summary>
	/// Provides an interface for reading the fields of a data row.
	/// </summary>
	public interface IDataReaderAdapter
	{
		/// <summary>
		/// Gets the number of fields in the current row.
		/// </summary>
		int FieldCount { get; }

		/// <summary>
		/// Gets the object at the index field
		/// </summary>
		/// <param name="name"> String of the name of the field</param>
		/// <returns>the object that is associated with that field</returns>
		object this[string name]{get;}

		/// <summary>
		/// Determines if the object is of a DBNull type.
		/// </summary>
		/// <param name="index"> the integer representation of the field</param>
		/// <returns>true if the object is DBNull.  False otherwise</returns>
		bool IsDBNull(int index);

		/// <summary>
		/// Gets the name of the field at a particular location
		/// </summary>
		/// <param name="index">index where the name is contained</param>
		/// <returns>a string that signifies the name of the field in a particular index</returns>
		string GetName(int index);

		/// <summary>
		/// Gets the string of the field at a particular index.
		/// </summary>
		/// <param name="index">the index where the string is contained</param>
		/// <returns>a string representation of the field in a particular index</returns>
		string GetString(int index);
	}
}
