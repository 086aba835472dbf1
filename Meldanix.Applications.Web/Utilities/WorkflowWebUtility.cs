/*
 * Checks a parameter value against a fixed list of allowed names and returns it unchanged on a
 * case-insensitive match, or an empty string otherwise.
 */
using System;
using System.Linq;

namespace Meldanix.Applications.Web.Utilities
{
	/// <summary>
	/// Collects static utility methods.
	/// </summary>
	public class WorkflowWebUtility
	{
		private static readonly string[] WhiteList = { "Inbox", "Related" };

		public static string SantizeValueByWhitelist(string paramValue)
		{
			var newValue = string.Empty;

			if (WhiteList.Any(v => string.Equals(v, paramValue, StringComparison.OrdinalIgnoreCase)))
			{
				// The caller's casing is kept, so "inbox" returns "inbox". A null or unlisted
				// value falls through to the empty string.
				newValue = paramValue;
			}

			return newValue;
		}
	}
}
