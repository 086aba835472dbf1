namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	using System;
	using System.Xml;
	using System.IO;
	using System.Collections.Generic;
	using System.Linq;
	using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
	using Meldanix.ReportingDashboards.Shared.Core.ConfigurationPropertyBag;
	using Meldanix.ReportingDashboards.Shared.Services;
	using Meldanix.Common;
	using Meldanix.Types;

	/// <summary>
	/// Implementation of <see cref="IConfigurationPropertyBagService"/> that uses <see cref="ConfigurationPropertyBag"/> as the implementation
	/// of <see cref="IConfigurationPropertyBag"/>
	/// </summary>
	public class ConfigurationPropertyBagService : IConfigurationPropertyBagService
	{
		#region Type validation

		/// <summary>
		/// Determines if the given <paramref name="type"/> may be stored in a ConfigurationPropertyBag
		/// </summary>
		/// <param name="type">A type to validate</param>
		/// <returns>Returns true if the provided type can be stored in a ConfigurationPropertyBag, false if not.</returns>
		public bool IsTypeAllowed(Type type)
		{
			// Any type that maps to a known code is storable, so adding a code in the static
			// mapper widens what the bag accepts.
			return (GetConfigurationPropertyTypeCode(type) != ConfigurationPropertyTypeCode.Unknown);
		}

		/// <summary>
		/// Verifies that the provided type can be stored in a ConfigurationPropertyBag
		/// </summary>
		/// <param name="type"></param>
		/// <returns>Returns the type if it can be stored.</returns>
		/// <exception cref="InvalidOperationException">thrown when the type cannot be stored in a ConfigurationPropertyBag</exception>
		public Type GuardVerifyTypeAllowed(Type type)
		{
			// The exception message formats the type itself, so a null type gives an empty name in
			// the message rather than a separate argument error.
			if (IsTypeAllowed(type) == false)
			{
				throw new InvalidOperationException(
					string.Format("Values of type '{0}' cannot be stored in a ConfigurationPropertyBag", type));
			}
			return type;
		}
		#endregion

		#region Serialization/Deserialization

		/// <inheritdoc />
		public string Serialize(IConfigurationPropertyBag config, XmlWriterSettings xmlWriterSettings = null)
		{
			if (xmlWriterSettings == null)
			{
				// CheckCharacters is off so values holding characters invalid in XML are still
				// written rather than throwing mid-write.
				xmlWriterSettings = new XmlWriterSettings
				{
					Encoding = System.Text.Encoding.UTF8,
					CheckCharacters = false,
				};
			}

			// Write the XML
			System.Text.StringBuilder serializedConfig = new System.Text.StringBuilder(256);
			using (XmlWriter writer = XmlWriter.Create(serializedConfig, xmlWriterSettings))
			{
				((System.Xml.Serialization.IXmlSerializable)config).WriteXml(writer);
			}
			// Writing to a StringBuilder always yields a UTF-16 string, so the UTF8 encoding
			// setting does not change the returned text.
			return serializedConfig.ToString();
		}

		/// <inheritdoc />
		public IConfigurationPropertyBag Deserialize(string value, XmlReaderSettings xmlReaderSettings = null)
		{
			// Null or empty input yields an empty bag rather than an error, so callers can pass
			// unset stored settings directly.
			if (string.IsNullOrEmpty(value))
			{
				return new ConfigurationPropertyBag();
			}

			if (xmlReaderSettings == null)
			{
				// DTDs are ignored and no resolver is set, so external entities in stored text are
				// never fetched; CheckCharacters off mirrors the writer so round trips do not
				// fail.
				xmlReaderSettings = new XmlReaderSettings()
				{
					CheckCharacters = false,
					DtdProcessing = DtdProcessing.Ignore,
					XmlResolver = null,
				};
			}

			using (StringReader sr = new System.IO.StringReader(value))
			{
				using (XmlReader deserializingReader = XmlReader.Create(sr, xmlReaderSettings))
				{
					ConfigurationPropertyBag propertyBag = new ConfigurationPropertyBag();
					propertyBag.ReadXml(deserializingReader);
					return propertyBag;
				}
			}
		}

		#endregion

		#region Public methods

		/// <inheritdoc />
		public ConfigurationPropertyTypeCode GetConfigurationPropertyTypeCode(Type type)
		{
			return GetConfigurationPropertyTypeCodeStatic(type);
		}

		/// <summary>
		/// Gets the ConfigurationPropertyTypeCode for a given type
		/// </summary>
		/// <param name="type">The type to check</param>
		/// <returns>Returns a code as closely associated with the given type as possible.</returns>
		public static ConfigurationPropertyTypeCode GetConfigurationPropertyTypeCodeStatic(Type type)
		{
			// Order matters: scalar checks run before their IEnumerable forms, and string is
			// tested before IEnumerable<string>, though string also implements IEnumerable<char>.
			if (typeof(DateTime).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.DateTime;
			}
			if (typeof(IEnumerable<DateTime>).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.DateTimeEnum;
			}
			if (typeof(double).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.Double;
			}
			if (typeof(IEnumerable<double>).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.DoubleEnum;
			}
			// Int32 and Int64 both map to Int64, so an int stored and read back as long or double
			// goes through one code.
			if (typeof(long).IsAssignableFrom(type) || typeof(int).IsAssignableFrom(type))
			{
				// We don't use int because of the asymmetric case where we set as an int and retrieve as a double
				return ConfigurationPropertyTypeCode.Int64;
			}
			if (typeof(IEnumerable<long>).IsAssignableFrom(type) || typeof(IEnumerable<int>).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.Int64Enum;
			}
			if (typeof(bool).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.Boolean;
			}
			if (typeof(IEnumerable<bool>).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.BooleanEnum;
			}
			if (typeof(string).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.String;
			}
			if (typeof(IEnumerable<string>).IsAssignableFrom(type))
			{
				return ConfigurationPropertyTypeCode.StringEnum;
			}
			return ConfigurationPropertyTypeCode.Unknown;
		}
		#endregion

		#region IConfigurationPropertyBag helper method

		/// <summary>
		/// Attempts to retrieve a value with the supplied <paramref name="key"/> as the given type <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type to retrieve as</typeparam>
		/// <param name="propBag">The configuration bag to get the value from.</param>
		/// <param name="key">The key associated with the value you are looking for</param>
		/// <param name="value">The value you are looking for</param>
		/// <returns>Whether or not a value with that key was present and could be retrieved as the supplied type</returns>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> is null.</exception>
		public bool TryGet<T>(IConfigurationPropertyBag propBag, string key, out T value) where T : IConvertible
		{
			return TryGetInternal<T>(propBag, key, false, out value);
		}

		/// <summary>
		/// Gets a value with the supplied <paramref name="key"/> as the given type <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type to retrieve as</typeparam>
		/// <param name="propBag">The configuration bag to get the value from.</param>
		/// <param name="key">The key associated with the value you are looking for</param>
		/// <returns>The value requested</returns>
		/// <exception cref="ArgumentNullException">No value has been associated with the supplied key (in the supplied type).</exception>
		/// <exception cref="KeyNotFoundException">No value exists with the supplied key.</exception>
		public T Get<T>(IConfigurationPropertyBag propBag, string key) where T : IConvertible
		{
			T value;
			// The return value is ignored; on a missing key this returns default(T) instead of
			// throwing.
			TryGetInternal(propBag, key, true, out value);
			return value;
		}

		/// <summary>
		/// Method to encapsulate the Try Get and Get logic for IConfigurationPropertyBag
		/// </summary>
		/// <typeparam name="T">value to get from the property bag</typeparam>
		/// <param name="propBag">configuration property bag to get the value from</param>
		/// <param name="key">key to retrieve the desired value</param>
		/// <param name="reThrowError">flag to determine whether to rethrow the error or not</param>
		/// <param name="value">value retrieved from the property bag</param>
		/// <returns>a bool value indicating whether the value is retrieved or not.</returns>
		private static bool TryGetInternal<T>(IConfigurationPropertyBag propBag, string key, bool reThrowError, out T value)
			where T : IConvertible
		{
			// A missing key and a stored null both report false here; key lookup rules belong to
			// the bag's indexer.
			object returnValue = propBag[key];
			if (returnValue == null)
			{
				value = default(T);
				return false;
			}
			try
			{
				if (typeof(T).IsAssignableFrom(returnValue.GetType()))
				{
					value = (T)returnValue;
				}
				else
				{
					// ChangeType uses the current culture, so a stored string "1,5" converts
					// differently per culture; a failed conversion is rethrown only for Get.
					value = (T)Convert.ChangeType(returnValue, typeof(T));
				}
				return true;
			}
			catch
			{
				if (reThrowError)
				{
					throw;
				}
				value = default(T);
				return false;
			}
		}

		/// <summary>
		/// Sets the value as a specified type.  If the value is null or of a type that can be stored in the bag, it is set as it stands.  Otherwise
		/// the value is converted to the existing type for this key, else, the value is converted to a string.
		/// </summary>
		/// <typeparam name="T">the type of the value to be set</typeparam>
		/// <param name="propBag">config propery bag to set the value in</param>
		/// <param name="key">key used to set the value</param>
		/// <param name="value">value to be set in the property bag</param>
		public void Set<T>(IConfigurationPropertyBag propBag, string key, T value) where T : IConvertible
		{
			// A null value is stored as is, clearing the value but keeping the key.
			Type type = (value == null) ? null : value.GetType();
			if ((type == null) || (GetConfigurationPropertyTypeCode(type) != ConfigurationPropertyTypeCode.Unknown))
			{
				// Type is either null or an acceptable type to store in the property bag as is - set it with that type
				propBag[key] = value;
			}
			else
			{
				// Type exists but isn't an assignable type in the bag - try to store it as the type it already exists as, otherwise convert to a string.
				Type copyType = (propBag.ContainsKey(key) && propBag[key] != null) ? propBag[key].GetType() : typeof(string);
				// A key already holding a null value is converted to a string; ChangeType throws
				// when the value cannot become the existing type.
				object convertedValue = Convert.ChangeType(value, copyType);
				propBag[key] = convertedValue;
			}

		}

		/// <summary>
		/// Attempts to retrieve a value with the supplied <paramref name="key"/> as the given type IEnumerable of <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type to retrieve as</typeparam>
		/// <param name="propBag">The configuration bag to get the value from.</param>
		/// <param name="key">The key associated with the value you are looking for</param>
		/// <param name="list">The list you are looking for</param>
		/// <returns>Whether or not a value with that key was present and could be retrieved as the supplied type</returns>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> is null.</exception>
		public bool TryGetList<T>(IConfigurationPropertyBag propBag, string key, out IEnumerable<T> list) where T : IConvertible
		{
			return TryGetListInternal<T>(propBag, key, false, out list);
		}

		/// <summary>
		/// Gets a value with the supplied <paramref name="key"/> as the given type IEnumerable of <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type to retrieve as</typeparam>
		/// <param name="propBag">The configuration bag to get the value from.</param>
		/// <param name="key">The key associated with the value you are looking for</param>
		/// <returns>The value requested</returns>
		/// <exception cref="ArgumentNullException">No value has been associated with the supplied key (in the supplied type).</exception>
		/// <exception cref="KeyNotFoundException">No value exists with the supplied key.</exception>
		public IEnumerable<T> GetList<T>(IConfigurationPropertyBag propBag, string key) where T : IConvertible
		{
			IEnumerable<T> list;
			TryGetListInternal(propBag, key, true, out list);
			return list;
		}

		/// <summary>
		/// Method to encapsulate the Try Get and Get logic for IConfigurationPropertyBag
		/// </summary>
		/// <typeparam name="T">value to get from the property bag</typeparam>
		/// <param name="propBag">configuration property bag to get the value from</param>
		/// <param name="key">key to retrieve the desired value</param>
		/// <param name="reThrowError">flag to determine whether to rethrow the error or not</param>
		/// <param name="list">IEnumerable list retrieved from the property bag</param>
		/// <returns>a bool value indicating whether the value is retrieved or not.</returns>
		private static bool TryGetListInternal<T>(IConfigurationPropertyBag propBag, string key, bool reThrowError, out IEnumerable<T> list)
			where T : IConvertible
		{
			// The as cast handles an exact IEnumerable<T>; otherwise the direct cast below throws
			// for an incompatible stored type, which the catch turns into false or a rethrow.
			list = (propBag[key]) as IEnumerable<T>;
			if (list != null)
			{
				return true;
			}
			try
			{
				list = (IEnumerable<T>)propBag[key];
				// A missing or null entry casts to null and returns false without an exception.
				return list != null;
			}
			catch
			{
				if (reThrowError)
				{
					throw;
				}
				list = default(IEnumerable<T>);
				return false;
			}
		}

		/// <summary>
		/// Sets the list of values of the type IEnumerable of T type.  If the list is of null type, the key is removed from the config list.
		/// </summary>
		/// <typeparam name="T">the type of the value to be set</typeparam>
		/// <param name="propBag">config propery bag to set the value in</param>
		/// <param name="key">key used to set the value</param>
		/// <param name="list">IEnumerable of type list to be set in the property bag</param>
		public void SetList<T>(IConfigurationPropertyBag propBag, string key, IEnumerable<T> list) where T : IConvertible
		{
			// Null removes the key entirely, unlike Set, which stores null under the key.
			if (list == null)
			{
				propBag.Remove(key);
			}
			else
			{
				// The list is stored by reference, so later changes by the caller show through the
				// bag.
				propBag[key] = list;
			}

		}

		#endregion
	}
}
