using System;
using System.Configuration;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Logging;
using System.Web.UI;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Summary description for Configuration.
	/// </summary>
	public static class Configuration
	{
		#region Public Members

		/// <summary>
		/// If the section is absent or not of the expected type, 'section' is null and the read
		/// throws. The error is logged and swallowed, leaving SearchTimeout at 0 and SearchLogPath
		/// null rather than the section's defaults.
		/// </summary>
		static Configuration()
		{
			try
			{
				ConfigurationSection section = ConfigurationManager.GetSection("Meldanix.Core.FullText") as ConfigurationSection;
                _searchTimeout = section.SearchTimeout;
				_searchLogPath = section.SearchLogPath;
			}
			catch (Exception ex)
			{
                ErrorViewerWriter.Write(ex);
			}
		}

		/// <summary>
		/// Gets the Search Timeout in seconds.
		/// </summary>
		public static int SearchTimeout
		{
			get{ return _searchTimeout; }
		}

		/// <summary>
		/// Gets the Search log path.
		/// </summary>
		public static string SearchLogPath
		{
			get{ return _searchLogPath; }
		}
		#endregion

		#region Data Members
		static private int _searchTimeout;
		static private string _searchLogPath;
		#endregion
	}
}
