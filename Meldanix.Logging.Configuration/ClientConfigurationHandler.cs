/*
 * Defines a configuration section that the .NET configuration system fills from the app config
 * file. It holds a value-truncation length (default 2048), a self-debug flag (default false), two
 * nested element settings, and two route collections whose items use the element name "Route".
 * Each property reads its value through the base-class indexer and casts it, so every attribute
 * name must match the config file exactly.
 */
using System.Configuration;

namespace Meldanix.Logging.Configuration
{
	public class ClientConfigurationHandler : ConfigurationSection
	{
		[ConfigurationProperty("TruncateLogValues", DefaultValue = 2048)]
		public int TruncateLogValues
		{
			get
			{
				return (int)this["TruncateLogValues"];
			}
		}

		[ConfigurationProperty("SelfDebug", DefaultValue = false)]
		public bool SelfDebug
		{
			get
			{
				return (bool)this["SelfDebug"];
			}
		}

		[ConfigurationProperty("WindowsEventLogging")]
		public WindowsEventLoggingElement WindowsEventLogging
		{
			get
			{
				return (WindowsEventLoggingElement)this["WindowsEventLogging"];
			}
		}

		[ConfigurationProperty("MeldanixEventLog")]
		public MeldanixEventLogElement MeldanixEventLog
		{
			get
			{
				return (MeldanixEventLogElement)this["MeldanixEventLog"];
			}
		}

		/// <summary>
		/// Routes and AuditRoutes share the collection type and the "Route" item name; only the
		/// attribute name tells them apart.
		/// </summary>
		[ConfigurationProperty("Routes", IsDefaultCollection = false)]
		[ConfigurationCollection(typeof(KeyValueConfigurationCollection), AddItemName = "Route")]
		public RoutesCollection Routes
		{
			get
			{
				return (RoutesCollection)this["Routes"];
			}
		}

		[ConfigurationProperty("AuditRoutes", IsDefaultCollection = false)]
		[ConfigurationCollection(typeof(KeyValueConfigurationCollection), AddItemName = "Route")]
		public RoutesCollection AuditRoutes
		{
			get
			{
				return (RoutesCollection)this["AuditRoutes"];
			}
		}
	}
}
