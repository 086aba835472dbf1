/*
 * Typed wrappers over System.Enum for the type T, using the Type cached in _type; Parse methods
 * throw on bad input, while TryParse returns false with default(T) instead.
 */
using System;
using System.Collections.Generic;

namespace Meldanix
{
	public static class Enum<T>
	{
		public static T Parse(long value)
		{
			// Enum.ToObject does not check that the number names a defined member, so any long
			// converts.
			return (T)Enum.ToObject(_type, value);
		}

		public static T Parse(string value)
		{
			return (T)Enum.Parse(_type, value);
		}

		public static bool TryParse(long value, out T outValue)
		{
			try
			{
				outValue = (T)Enum.ToObject(_type, value);
				return true;
			}
			catch (Exception)
			{
				outValue = default(T);
				return false;
			}
		}

		public static bool TryParse(string value, out T outValue)
		{
			try
			{
				outValue = (T)Enum.Parse(_type, value);
				return true;
			}
			catch (Exception exception)
			{
				outValue = default(T);
				return false;
			}
		}

		public static IEnumerable<T> GetValues()
		{
			foreach (object value in Enum.GetValues(_type))
			{
				yield return (T)value;
			}
		}

		private static readonly Type _type = typeof(T);
	}
}
