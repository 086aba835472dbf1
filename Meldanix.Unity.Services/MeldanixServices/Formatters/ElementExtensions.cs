/*
 * Typed readers over an Element's Properties, used by deserializers to turn loosely typed values
 * into bools, numbers, dates, enums and ID lists. Most getters check for a null value and parse
 * its ToString() form. They fall back to a caller-supplied default, or to null in the Nullable
 * variants. String, name, date and enum reads go through GetRequestProperty. The ID-list readers
 * either split a delimited string or walk a nested ElementList of elements that carry "ID", and
 * the matched variants resolve each ID against a candidate list.
 */
using Meldanix.Types;
using Meldanix.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	internal static class ElementExtensions
	{
		/// <summary>
		/// Property read from each nested element by the element-list ID helpers.
		/// </summary>
		private const string IDPropertyName = "ID";

		/// <summary>
		/// Numeric text is tried before boolean text: "0" gives false, and "2" or "-1" give true.
		/// Then bool.TryParse handles "true" or "False" regardless of case. Anything else, or a
		/// null value, returns defaultValue.
		/// </summary>
		public static bool GetBool(this Meldanix.Types.Element element, string propertyName, bool defaultValue = false)
		{
			var propObj = element.Properties[propertyName];

			if (propObj != null)
			{
				if (long.TryParse(propObj.ToString(), out long number))
				{
					return Convert.ToBoolean(number);
				}
				else if (bool.TryParse(propObj.ToString(), out bool boolValue))
				{
					return boolValue;
				}
			}

			return defaultValue;
		}

		public static DateTime GetDateTime(this Meldanix.Types.Element element, string propertyName, DateTime defaultValue = default(DateTime))
		{
			// A null value, or one that is empty after trimming spaces (e.g. "   "), counts as
			// absent and yields defaultValue without calling GetRequestProperty.
			if (element.Properties[propertyName] == null || string.IsNullOrEmpty(element.Properties[propertyName].ToString().Trim(' ')))
			{
				return defaultValue;
			}

			return element.GetRequestProperty(propertyName, defaultValue);
		}

		public static decimal GetDecimal(this Meldanix.Types.Element element, string propertyName, decimal defaultValue = 0M)
		{
			decimal parsed;

			if (element.Properties[propertyName] == null || !decimal.TryParse(element.Properties[propertyName].ToString(), out parsed))
			{
				return defaultValue;
			}

			return parsed;
		}

		/// <summary>
		/// Splits the string value on delimiter and drops empty pieces, so "4;;9" with ";" gives
		/// [4, 9]. A non-numeric piece makes Convert.ToInt64 throw, and a null or empty value gives
		/// an empty list.
		/// </summary>
		public static List<long> GetDelimittedListOfIDs(this Meldanix.Types.Element element, string propertyName, string delimiter)
		{
			string prop = element.GetString(propertyName);

			if (!string.IsNullOrEmpty(prop))
			{
				return prop.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries).Select(id => Convert.ToInt64(id)).ToList();
			}
			else
			{
				return new List<long>();
			}
		}

		public static double GetDouble(this Meldanix.Types.Element element, string propertyName, double defaultValue = (double)0)
		{
			double parsed;
			
			if (element.Properties[propertyName] == null || !double.TryParse(element.Properties[propertyName].ToString(), out parsed))
			{
				return defaultValue;
			}

			return parsed;
		}

		/// <summary>
		/// Enum.Parse is case-sensitive here and accepts member names or numeric text. Any parse
		/// exception returns defaultValue, as does a null or empty property.
		/// </summary>
		public static TEnum GetEnum<TEnum>(this Meldanix.Types.Element element, string propertyName, TEnum defaultValue = default(TEnum)) 
			where TEnum : struct
		{
			TEnum enumSetting = defaultValue;
			string requestProperty = element.GetRequestProperty(propertyName, (string)null);

			if (!string.IsNullOrEmpty(requestProperty))
			{
				try
				{
					enumSetting = (TEnum)Enum.Parse(typeof(TEnum), requestProperty, false);
				}
				catch (Exception)
				{
					return defaultValue;
				}
			}

			return enumSetting;
		}

		/// <summary>
		/// Same flow as GetEnum; Enum.Parse also combines comma-separated names such as "A, B" into
		/// one flags value.
		/// </summary>
		public static TFlags GetFlags<TFlags>(this Meldanix.Types.Element element, string propertyName, TFlags defaultValue = default(TFlags)) where TFlags : struct
		{
			TFlags flags = defaultValue;
			string requestProperty = element.GetRequestProperty(propertyName, (string)null);

			if (!string.IsNullOrEmpty(requestProperty))
			{
				try
				{
					flags = (TFlags)Enum.Parse(typeof(TFlags), requestProperty, false);
				}
				catch (Exception)
				{
					return defaultValue;
				}
			}
			return flags;
		}

		public static long GetID(this Meldanix.Types.Element element, string propertyName, long defaultValue = 0L)
		{
			long id;
			const long zero = (long)0;

			if (element.Properties[propertyName] == null || !long.TryParse(element.Properties[propertyName].ToString(), out id))
			{
				return defaultValue;
			}

			// IDs must not be negative: "-5" returns defaultValue, while "0" is returned as is.
			if (id < zero)
			{
				return defaultValue;
			}

			return id;
		}

		public static int GetInt(this Meldanix.Types.Element element, string propertyName, int defaultValue = 0)
		{
			int parsed;

			if (element.Properties[propertyName] == null || !int.TryParse(element.Properties[propertyName].ToString(), out parsed))
			{
				return defaultValue;
			}

			return parsed;
		}

		public static long GetLong(this Meldanix.Types.Element element, string propertyName, long defaultValue = 0L)
		{
			long parsed;

			if (element.Properties[propertyName] == null || !long.TryParse(element.Properties[propertyName].ToString(), out parsed))
			{
				return defaultValue;
			}

			return parsed;
		}

		/// <summary>
		/// Builds the list through the deserializer so its concrete type matches the deserializer's
		/// other outputs. The list is filled only when the property holds an ElementList; otherwise
		/// it is returned empty.
		/// </summary>
		public static TObjectList GetMatchedIDList<TObject, TObjectList>(this Meldanix.Types.Element element, string propertyName, IElementListDeserializer<TObject, TObjectList> deserializer, IGenericIndexedList candidates)
			where TObject : UnityObject
			where TObjectList : class, IList<TObject>
		{
			TObjectList items = deserializer.CreateItemList();
			Meldanix.Types.ElementList requestProperty = element.GetRequestProperty(propertyName, (Meldanix.Types.ElementList)null);

			if (requestProperty != null)
			{
				PopulateMatchedIDListProperty<TObject, TObjectList>(requestProperty, items, candidates);
			}

			return items;
		}

		public static ICollection<long> GetIDListFromElementList(this Meldanix.Types.Element element, string propertyName)
		{
			Meldanix.Types.ElementList requestProperty = element.GetRequestProperty(propertyName, (Meldanix.Types.ElementList)null);

			List<long> iDs = new List<long>();
			if (requestProperty != null)
			{
				foreach (Meldanix.Types.Element element1 in requestProperty)
				{
					// Missing, unparsable or negative IDs become 0 and are still added, so the
					// result has one entry per nested element.
					iDs.Add(element1.GetID(IDPropertyName, 0L));
				}
			}

			return iDs;
		}

		public static List<long> GetDelimittedListOfIDs(this Meldanix.Types.Element element, string propertyName)
		{
			// Supplies a fixed single-character delimiter for the overload that takes none.
			return element.GetDelimittedListOfIDs(propertyName, "\xF102");
		}

		/// <summary>
		/// Here Split keeps empty pieces, and Convert.ToInt64 throws on any empty or non-numeric
		/// piece. IDs whose Find result is null or not a TObject are left out, so the list keeps
		/// the order of the IDs that matched.
		/// </summary>
		public static TObjectList GetMatchedIDList<TObject, TObjectList>(this Meldanix.Types.Element element, string propertyName, char delimiter, IElementListDeserializer<TObject, TObjectList> deserializer, IGenericIndexedList candidates) 
			where TObject : UnityObject
			where TObjectList : class, IList<TObject>
		{
			TObjectList items = deserializer.CreateItemList();
			string delimitedIds = element.GetString(propertyName, null);
			if (!string.IsNullOrEmpty(delimitedIds))
			{
				foreach (long iD in delimitedIds.Split(new char[] { delimiter }).Select(id => Convert.ToInt64(id)))
				{
					TObject obj = candidates.Find(iD) as TObject;
					if ((TObject)obj != null)
					{
						items.Add(obj);
					}
				}
			}
			return items;
		}

		/// <summary>
		/// Differs from GetString only in defaulting to an empty string instead of null.
		/// </summary>
		public static string GetName(this Meldanix.Types.Element element, string propertyName, string defaultValue = "")
		{
			return element.GetRequestProperty(propertyName, defaultValue);
		}

		/// <summary>
		/// Parses the same way as GetBool, but an absent or unrecognised value gives null, so
		/// callers can tell it apart from false.
		/// </summary>
		public static bool? GetNullableBool(this Meldanix.Types.Element element, string propertyName)
		{
			var propObj = element.Properties[propertyName];

			if (propObj != null)
			{
				if (long.TryParse(propObj.ToString(), out long number))
				{
					return Convert.ToBoolean(number);
				}
				else if (bool.TryParse(propObj.ToString(), out bool boolValue))
				{
					return boolValue;
				}
			}

			return null;
		}

		public static DateTime? GetNullableDateTime(this Meldanix.Types.Element element, string propertyName)
		{
			if (element.Properties[propertyName] == null || string.IsNullOrEmpty(element.Properties[propertyName].ToString().Trim(' ')))
			{
				return null;
			}

			return element.GetRequestProperty(propertyName, default(DateTime));
		}

		/// <summary>
		/// Returns defaultValue when the single-argument overload returns null, that is, for a null
		/// or blank property.
		/// </summary>
		public static DateTime? GetNullableDateTime(this Meldanix.Types.Element element, string propertyName, DateTime? defaultValue)
		{
			var returnValue = element.GetNullableDateTime(propertyName);
			if (returnValue == null)
			{
				return defaultValue;
			}

			return returnValue;
		}

		public static decimal? GetNullableDecimal(this Meldanix.Types.Element element, string propertyName)
		{
			if (element.Properties[propertyName] == null || !decimal.TryParse(element.Properties[propertyName].ToString(), out decimal parsed))
			{
				return null;
			}

			return parsed;
		}

		public static double? GetNullableDouble(this Meldanix.Types.Element element, string propertyName)
		{
			if (element.Properties[propertyName] == null || !double.TryParse(element.Properties[propertyName].ToString(), out double parsed))
			{
				return null;
			}

			return parsed;
		}

		public static long? GetNullableLong(this Meldanix.Types.Element element, string propertyName)
		{
			if (element.Properties[propertyName] == null || !long.TryParse(element.Properties[propertyName].ToString(), out long parsed))
			{
				return null;
			}

			return parsed;
		}

		public static string GetString(this Meldanix.Types.Element element, string propertyName, string defaultValue = null)
		{
			return element.GetRequestProperty(propertyName, defaultValue);
		}

		/// <summary>
		/// For each nested element, reads "ID" through GetID, so bad IDs become 0. Each ID is
		/// looked up in candidates, and only non-null TObject results are appended, in element
		/// order.
		/// </summary>
		private static void PopulateMatchedIDListProperty<TObject, TObjectList>(Meldanix.Types.ElementList idElements, TObjectList items, IGenericIndexedList candidates) 
			where TObject : UnityObject
			where TObjectList : class, IList<TObject>
		{
			foreach (Meldanix.Types.Element idElement in idElements)
			{
				long id = idElement.GetID(IDPropertyName, 0L);
				TObject obj = candidates.Find(id) as TObject;
				if ((TObject)obj != null)
				{
					items.Add(obj);
				}
			}
		}
	}
}
