/*
 * Picks a string holder by id (1 and 2 select specific holders, any other id the default) and
 * falls back to DefaultStrings when the chosen holder returns null or empty text.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Disconnected;

namespace Meldanix.Disconnected.Core.Strings
{
	public static class FieldApplicationStrings
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public static string GetString(long id, FieldApplicationString key, params object[] args)
		{
			switch (id)
			{
				case 1:
					return GetString<MirorioStrings>(key, args);
				case 2:
					return GetString<PropertyManagementStrings>(key, args);
				default:
					return GetString<DefaultStrings>(key, args);
			}
		}

		internal static string GetString<TStringclass>(FieldApplicationString key, params object[] args) where TStringclass : IFieldApplicationStringHolder, new()
		{
			// A fresh holder is created on every call.
			string s = new TStringclass().GetString(key, args);
			if (StringUtils.IsNullOrEmpty(s))
			{
				return new DefaultStrings().GetString(key, args);
			}
			return s;
		}
	}
}
