/*
 * Parses this assembly's configuration section into pool sizes, a keyset flag and the data source
 * name. ConfigurationManager passes the section's XML node to ConfigurationHandler.Create, which
 * builds the object, and the static Settings property fetches it through GetSection on every read.
 */
using System;
using System.Configuration;
using System.Xml;
using Meldanix.Logging;

namespace Meldanix.Applications.Sharepoint.Services
{
	#region Configuration
	public class Configuration
	{
		#region Private Members
		private string _datasource;
		/// <summary>
		/// These defaults are always replaced, because the constructor either overwrites both
		/// values from the PoolSize attributes or throws.
		/// </summary>
		private int _maxPoolSize = 5;
		private int _minPoolSize = 1;
		private bool _expandKeysets = false;

		private const string DATASOURCE_DEFAULT = "[Datasource]";
		private const string DATASOURCE_ERROR_MSG = "The dmsdatasource value has not been configured.";
		#endregion

		#region Construction
		/// <summary>
		/// A PoolSize child with both max and min attributes is required; ExpandKeysets is optional
		/// and stays false when it is absent.
		/// </summary>
		public Configuration(XmlNode logsNode)
		{
			XmlNode poolSize = logsNode.SelectSingleNode("PoolSize");

			if (poolSize.Attributes["max"] == null || poolSize.Attributes["min"] == null)
				throw new ArgumentNullException("The attribute max and min must exist and cannot be empty.");

			// Non-numeric attribute values make Convert.ToInt32 throw FormatException.
			_maxPoolSize = Convert.ToInt32(poolSize.Attributes["max"].Value);
			_minPoolSize = Convert.ToInt32(poolSize.Attributes["min"].Value);

			XmlNode expandKeysets = logsNode.SelectSingleNode("ExpandKeysets");

			if (expandKeysets != null && expandKeysets.Attributes["value"] != null)
				_expandKeysets = Convert.ToBoolean(expandKeysets.Attributes["value"].Value);

            // Look for the appSetting "dmsdatasource"
            string directDatasourceVal = ConfigurationManager.AppSettings["dmsdatasource"].ToString();
            // A value equal to DATASOURCE_DEFAULT or an empty value is rejected: the message is
            // logged, and the constructor then throws ArgumentException.
            if (directDatasourceVal != DATASOURCE_DEFAULT && directDatasourceVal != string.Empty)
            {
                _datasource = directDatasourceVal;
            }
            else
            {
                ErrorViewerWriter.WriteMessage(DATASOURCE_ERROR_MSG);
                throw new ArgumentException(DATASOURCE_ERROR_MSG);
            }
		}

		#endregion
		#region properties
		public static Configuration Settings
		{
			get
			{
				return (Configuration)ConfigurationManager.GetSection("Meldanix.Applications.Sharepoint.Services");
			}
		}

		public string DataSourceName
		{
			get { return _datasource; }
		}

		public int MaxPoolSize
		{
			get
			{
				return _maxPoolSize;
			}
		}

		public int MinPoolSize
		{
			get
			{
				return _minPoolSize;
			}
		}

		public bool ExpandKeysets
		{
			get
			{
				return _expandKeysets;
			}
		}
		#endregion
	}
	#endregion

	#region ConfigurationHandler
	public class ConfigurationHandler : IConfigurationSectionHandler
	{
		public ConfigurationHandler()
		{}

		public object Create(object parent, object httpContext, XmlNode node)
		{
			return new Configuration(node);
		}
	}
	#endregion

}
