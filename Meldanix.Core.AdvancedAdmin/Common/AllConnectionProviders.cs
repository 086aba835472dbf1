/*
 * Translates connection provider types into provider invariant names, and database type names such
 * as "oracle" into provider types, each through one fixed static dictionary. Neither lookup throws
 * on a miss: both log an Error and return a fallback, an empty string or
 * ConnectionProviderType.Invalid, which callers must check.
 */
namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System.Collections.Generic;
	using Meldanix.Common;
	using Microsoft.Extensions.Logging;

	/// <summary>Database Provider Type names</summary>
	public static class AllConnectionProviders
	{
		/// <summary>
		/// Holds three entries, so any other enum value, Invalid included, falls through to the
		/// empty-string result.
		/// </summary>
		private static readonly Dictionary<Enumerations.ConnectionProviderType, string> providerTypeNameById = new Dictionary<Enumerations.ConnectionProviderType, string>
			{
				{ Enumerations.ConnectionProviderType.SqlServer, "System.Data.SqlClient" },
				{ Enumerations.ConnectionProviderType.Oracle, "Oracle.ManagedDataAccess.Client" },
				{ Enumerations.ConnectionProviderType.Odbc, "System.Data.Odbc" }
			};

		/// <summary>
		/// Keys must stay lowercase because the dictionary uses the default case-sensitive comparer
		/// and callers lowercase the input before lookup.
		/// </summary>
		private static readonly Dictionary<string, Enumerations.ConnectionProviderType> providerTypeByDatabaseTypeName = new Dictionary<string, Enumerations.ConnectionProviderType>
			{
				{ "sqlserver",         Enumerations.ConnectionProviderType.SqlServer },
				{ "oracle",            Enumerations.ConnectionProviderType.Oracle },
				{ "odbc",              Enumerations.ConnectionProviderType.Odbc }
			};

		/// <summary>Provider Type Name for an Database provider Type</summary> 
		/// <param name="dbprovidertype">provider type</param>
		/// <returns>name or string.empty if not found</returns>
		public static string ProviderTypeName(Enumerations.ConnectionProviderType dbprovidertype)
		{
			string result;
			var found = providerTypeNameById.TryGetValue(dbprovidertype, out result);

			if (!found)
				Utilities.Log(LogLevel.Error, string.Format("AllProviders - Unknown Provider Type: \"{0}\"", dbprovidertype));

			return found ? result : string.Empty;
		}

		/// <summary>Provider Type Name for an Database provider Type</summary> 
		/// <param name="databasetypename">database type name</param>
		/// <returns>enum (is Invalid if not found)</returns>
		public static Enumerations.ConnectionProviderType ProviderTypeForDatabaseTypeName(string databasetypename)
		{
			// Rejects null or blank input up front, since ToLower below would otherwise throw on
			// null.
			Guard.StringIsNotNullOrWhitespace(databasetypename, nameof(databasetypename));

			Enumerations.ConnectionProviderType result;
			// Lowercasing makes the match case-insensitive, so "ORACLE" becomes "oracle" and
			// yields Oracle.
			var found = providerTypeByDatabaseTypeName.TryGetValue(databasetypename.ToLower(), out result);

			// Successful lookups log only at Trace level, keeping routine calls out of normal
			// logs.
			if (!found)
				Utilities.Log(LogLevel.Error, "AllProviders - Unknown Database Type Name: \"" + databasetypename + "\"");
			else
				Utilities.Log(LogLevel.Trace, string.Format("AllProviders - Database Type Name: \"{0}\" Provider: \"{1}\"", databasetypename, result));

			return found ? result : Enumerations.ConnectionProviderType.Invalid;
		}


	}
}
