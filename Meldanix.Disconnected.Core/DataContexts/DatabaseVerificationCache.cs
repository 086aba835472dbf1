/*
 * Keeps a process-wide set of database paths that have been verified. Paths are matched as exact,
 * case-sensitive strings, and registering the same path again changes nothing.
 */
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core.DataContexts
{
	internal static class DatabaseVerificationCache
	{
		private static readonly HashSet<string> _verifiedDatabaseContexts = new HashSet<string>();

		internal static void RegisterDatabaseAsVerified(string pathToDatabase)
		{
			_verifiedDatabaseContexts.Add(pathToDatabase);
		}

		internal static bool HasDatabaseBeenVerified(string pathToDatabase)
		{
			return _verifiedDatabaseContexts.Contains(pathToDatabase);
		}
	}
}
