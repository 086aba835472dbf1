using System;
using System.Text;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// A strongly typed sequence of GenericDataObject instances.
	/// </summary>
	[Obsolete("This class is deprecated.")]
	public sealed class GenericDataObjectList : DataObjectList<GenericDataObject>
	{
		TableDefinition _tableDef;

		/// <summary>
		/// Initializes a new instance of the GenericDataObjectList class with the given table definition.
		/// </summary>
		[Obsolete("This class is deprecated.")]
		public GenericDataObjectList(TableDefinition tableDef)
			: base()
		{
			_tableDef = tableDef;
		}

		/// <summary>
		/// Creates a new instance of the GenericDataObjectList class.
		/// </summary>
		[Obsolete("This class is deprecated.")]
		public GenericDataObjectList() : base() { }

		/// <summary>
		/// Creates a delimited list of column ID values.
		/// </summary>
		/// <param name="separator">A character to use as a separator between the ID values.</param>
		/// <returns>A string that contains all of the column ID values that exist in a GenericDataObject separated by the specified char.</returns>
		[Obsolete("This class is deprecated.")]
		public String ToIDListString(char separator = ',')
		{
			StringBuilder result = new StringBuilder();
			foreach (GenericDataObject gdo in this)
			{
				// Every object must hold a non-null "_1" value; a missing or null value throws
				// NullReferenceException.
				result.Append(gdo["_1"].ToString());
				result.Append(separator);
			}

			// Drops the trailing separator; an empty list gives an empty string.
			if (result.Length > 0)
				result.Length--;

			return result.ToString();
		}

		/// <summary>
		/// Obtains a new generic data object instance.
		/// </summary>
		/// <param name="tag">An object that contains data to associate with the new object instance.</param>
		/// <returns>A new default instance of GenericDataObject.</returns>
		[Obsolete("This class is deprecated.")]
		protected override GenericDataObject createObject(object tag)
		{
			// New items share this list's table definition, which may be null for the
			// parameterless constructor.
			return new GenericDataObject(_tableDef);
		}

		/// <summary>
		/// Gets the table definition, if any, associated with this collection.
		/// </summary>
		[Obsolete("This class is deprecated.")]
		public TableDefinition TableDefinition
		{
			get
			{
				return _tableDef;
			}
		}
	}
}
