using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Logging.Legacy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared
{
	using static IEExtensions;

	/// <summary>
	/// Extension methods for IEngineReader instances.
	/// </summary>
	public static class ReaderExtensions
	{
		/// <summary>
		/// Gets all rows that match the specified query.
		/// </summary>
		/// <param name="reader">The IEngineReader to read from.</param>
		/// <param name="table">The table to query.</param>
		/// <param name="column">The column to query by.</param>
		/// <param name="value">The value to query for.</param>
		/// <returns>A DatabaseRow instance that matches the specified query.</returns>
		public static IEnumerable<DatabaseRow> GetRows(this IEngineReader reader, string table, string column, string value)
			=> reader.GetRows(new ObjectIdentifier(table, column, value));

		/// <summary>
		/// Gets all rows that match the specified query.
		/// </summary>
		/// <param name="reader">The IEngineReader to read from.</param>
		/// <param name="table">The table to query.</param>
		/// <param name="column">The column to query by.</param>
		/// <param name="value">The value to query for.</param>
		/// <returns>A DatabaseRow instance that matches the specified query.</returns>
		public static IEnumerable<DatabaseRow> GetRows(this IEngineReader reader, string table, string column, long value)
			=> reader.GetRows(new ObjectIdentifier(table, column, value));

		/// <summary>
		/// Gets the row defined by the specified identifier.
		/// </summary>
		/// <param name="reader">The IEngineReader to read from.</param>
		/// <param name="id">The identifier used to query for a row.</param>
		/// <returns>The DatabaseRow instance that matches the query.</returns>
		/// <exception cref="ArgumentException">
		/// Thrown if the identifier received more or less than one result.
		/// </exception>
		public static DatabaseRow GetSingleRow(this IEngineReader reader, ObjectIdentifier id)
		{
			// The rows are materialised once so the count and the single read do not query twice.
			var rows = reader.GetRows(id).ToList();
			// Zero matches and duplicates are both rejected, so callers get exactly one row or an
			// ArgumentException.
			if (rows.Count() != 1)
			{
				throw new ArgumentException("Identifier did not uniquely identify row", nameof(id));
			}
			return rows.Single();
		}
	}

	/// <summary>
	/// Various ImportExportProcessorType interactions with the logger instance.
	/// </summary>
	public static class LoggerExtensions
	{
		/// <summary>
		/// Gets the constant used to describe the specified processor.
		/// </summary>
		/// <param name="processor">The instance to retrieve the constant from.</param>
		/// <returns>The constant for the specified enum instance.</returns>
		public static string GetProcessMessageConstant(this ImportExportProcessorType processor)
			=> processor.GetEnumDescription();
	}
}
