using System;
using System.Collections.Generic;

namespace Meldanix.Data.DataProvider.DatabaseManagement {
	/// <summary>
	/// Disposable, so holders of a temp table must dispose of it when done; TotalRows is a long
	/// because the row count can exceed int.
	/// </summary>
	public interface ITempTable : IDisposable {
		/// <summary>
		/// Get the number of rows in this temp table
		/// </summary>
		long TotalRows { get; }
		/// <summary>
		/// Stores the definition of the temporary table
		/// </summary>
		TableDefinition TableDefinition { get; }
		/// <summary>
		/// Provides a reference to the Sequence column of this temporary table
		/// </summary>
		ColumnDefinition SequenceColumn { get; }
		/// <summary>
		/// Provides the identifier columns contained in this temporary table
		/// </summary>
		IEnumerable<ColumnDefinition> IdentifierColumns { get; }
	}
}
