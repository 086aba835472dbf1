/*
 * Reads a named parameter from a Request and converts it to T, using defaultValue when the
 * parameter is absent. DateTime gets special parsing: a whole-number string goes through
 * Utility.EpochToDateTime, and any other text is parsed as a date.
 */
using System;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Logging;

namespace Meldanix.Common.Core
{
	public static class RequestExtensionMethods
	{
		public static T GetParameter<T>(this Request request, string parameterName, object defaultValue)
			where T : IConvertible
		{
			var t = typeof (int);
			var ty = typeof (uint);
			var to = typeof (int);

			T value;

			// Only int and uint are rejected here; every other IConvertible T, including other
			// integer sizes, gets past this check.
			if (typeof (T).Equals(t) || typeof (T).Equals(ty) ||
				typeof (T).Equals(to) || typeof (T).Equals(ty))
				throw new InvalidOperationException("32-bit integer types cannot be used with this method");

			var o = request[parameterName];
			
			if (o == null)
				value = (T) Convert.ChangeType(defaultValue, typeof (T));
			else if (typeof (DateTime) == typeof (T))
			{
				long d;
				if (Int64.TryParse(o.ToString(), out d))
					value = (T) Convert.ChangeType(Meldanix.Public.Utility.EpochToDateTime(d), typeof (T));
				else
				{
					DateTime dateTime;
					// Text that fails TryParse but is not empty is passed to Convert.ToDateTime;
					// an empty string falls back to defaultValue.
					if (DateTime.TryParse(o.ToString(), out dateTime))
						value = (T) Convert.ChangeType(dateTime, typeof (T));
					else if (!string.IsNullOrEmpty(o.ToString()))
						value = (T) Convert.ChangeType(Convert.ToDateTime(o), typeof (T));
					else
						value = (T) Convert.ChangeType(defaultValue, typeof (T));
				}
			}
			else
				value = (T) Convert.ChangeType(o, typeof (T));

			return value;
		}
	}
}
