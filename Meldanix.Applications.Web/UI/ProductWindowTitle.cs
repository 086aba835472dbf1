using System;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;

using Meldanix.Common;

namespace Meldanix.Applications.Web.UI
{
	/// <summary>
	/// Represents performing common execution for determining what window title to use
	/// when on a browser.
	/// </summary>
	public static class ProductWindowTitle
	{

		#region ProductWindowTitle.Display()

		/// <summary>
		/// Finds the appropriate product title for any OnBase product hosting web forms.
		/// </summary>
		/// <param name="requireSystemType">Display system type even in production</param>
		/// <returns>An appropriate title for any browser that's hosting OnBase.</returns>
		public static string Display(bool requireSystemType)
		{
			string oemName = string.Empty;
			string productName = string.Empty;
			string serverDesignation = string.Empty;

			//Get the OEM Name portion (if it exists)
			if (StringUtils.IsNotNullOrEmpty(WebConfigurationManager.AppSettings["dmsOEMName"]))
			{
				// The trailing space separates the OEM name from the product name. When there is
				// no OEM name, nothing is added.
				oemName = string.Format("{0} ", WebConfigurationManager.AppSettings["dmsOEMName"]);
			}

			//Get the product name (ALWAYS exists)
			productName = WebConfigurationManager.AppSettings["dmsOEMProductName"];

			//Get the server designation (if it exists)
			if (StringUtils.IsNotNullOrEmpty(WebConfigurationManager.AppSettings["ServerDesignation"]))
			{
				serverDesignation = string.Format(" {0}", WebConfigurationManager.AppSettings["ServerDesignation"]);
			}

			return ProductWindowTitle.Display(oemName, productName, serverDesignation, requireSystemType);
		}

		/// <summary>
		///  Performs the same method as Display(), but requires you to explicitly supply the method parameters.
		/// </summary>
		/// <param name="oemName">The OEM Name portion of the title</param>
		/// <param name="productName">The Product Name portion of the title</param>
		/// <param name="serverDesignation">The server designation portion of the title</param>
		/// <param name="requireSystemType">Display system type even in production</param>
		/// <returns>An appropriate title for any browser that's hosting OnBase.</returns>
		public static string Display(string oemName, string productName, string serverDesignation, bool requireSystemType)
		{
			// For example, "Acme ", "Product", " Test" and version "1.2" give "Acme Product Test
			// 1.2", followed by " [name]" when the system type is shown.
			return FormatTitle(oemName, productName, serverDesignation, requireSystemType);
		}

		static string FormatTitle(string oem, string product, string server, bool requireSystemType)
		{
			HttpSessionState session = HttpContext.Current.Session;
			string systemType = string.Empty;

			if (session["SystemType"] != null)
			{
				// The system type is shown for anything other than Production, or whenever the
				// caller requires it. It is skipped when the session has no system type.
				if (requireSystemType || ((DataSourceProperties.SystemTypes)session["SystemType"]) != DataSourceProperties.SystemTypes.Production)
					systemType = string.Format(" [{0}]", Convert.ToString(session["SystemTypeName"]));
			}
			string version = string.Empty;

			if (StringUtils.IsNotNullOrEmpty(WebConfigurationManager.AppSettings["version_num"]))
			{
				// Commas in the configured version are turned into dots. For example, "18,0,1"
				// becomes "18.0.1".
				version = WebConfigurationManager.AppSettings["version_num"].Replace(',', '.');
			}

			return
				string.Format("{0}{1}{2} {3}{4}",
				oem,
				product,
				server,
				version,
				systemType);
		}
		#endregion ProductWindowTitle.Display()
	}
}
