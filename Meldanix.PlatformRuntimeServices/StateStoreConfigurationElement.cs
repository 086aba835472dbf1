/*
 * Binds a configuration section whose optional StateStore element gives a state store Type, parsed
 * from text into StateStoreType with "InMemory" as default, and a SlidingExpiration read as a long
 * with 1200 as default. The section meets IPlatformRuntimeServicesConfiguration by handing back
 * that same element.
 */
using System;
using System.Configuration;

namespace Meldanix.PlatformRuntimeServices
{
	public class PlatformRuntimeServicesConfigurationSection : ConfigurationSection, IPlatformRuntimeServicesConfiguration
	{
		/// <summary>
		/// The name the section is registered under in Web.config.
		/// </summary>
		public const string SectionName = "Meldanix.PlatformRuntimeServices";

		[ConfigurationProperty("StateStore", DefaultValue = null, IsRequired = false)]
		public StateStoreConfigurationElement StateStore
		{
			get { return this["StateStore"] as StateStoreConfigurationElement; }
		}

		/// <summary>
		/// Explicit interface member, so callers using the interface get the same element as the
		/// StateStore property.
		/// </summary>
		IStateStoreConfiguration IPlatformRuntimeServicesConfiguration.StateStoreConfig
		{
			get { return StateStore; }
		}
	}

	public class StateStoreConfigurationElement : ConfigurationElement, IStateStoreConfiguration
	{
		[ConfigurationProperty("Type", DefaultValue = "InMemory")]
		public StateStoreType Type
		{
			get
			{
				// The stored value is turned into text first, so the string default and configured
				// values are parsed the same way.
				return Enum<StateStoreType>.Parse(this["Type"].ToString());
			}
		}

		[ConfigurationProperty("SlidingExpiration", DefaultValue = 1200L)]
		public long SlidingExpiration
		{
			get { return Convert.ToInt64(this["SlidingExpiration"]); }
		}
	}
}
