using System;
using System.Xml;
using System.Web;
using System.Configuration;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Web.Configuration;

using Meldanix.Applications.Web;



namespace Meldanix.Applications.Web
{
	/// <summary>
	/// Static settings read once per AppDomain when the type is first used. WebClientConfig.Version
	/// reads from here.
	/// </summary>
	public class Configuration
	{
        /// <summary>
        /// Configured version number to be displayed
        /// </summary>
        readonly private static string _configuredVersionAsYearMonthPatchBuild = string.Empty;

        readonly private static int __maxJsonLength = -1;

        static Configuration()
        {
            #region Read the basic settings

            __virtualRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
            __dataSource = WebConfigurationManager.AppSettings["dmsDataSource"];
            __webTheme = WebConfigurationManager.AppSettings["webtheme"];
            __targetPage = WebConfigurationManager.AppSettings["targetPage"];
            __allowViewSource = Convert.ToBoolean(WebConfigurationManager.AppSettings["AllowViewSource"]);
            __allowedFunctionKeyList = Convert.ToString(WebConfigurationManager.AppSettings["AllowedFunctionKeyList"]);

            #endregion

            #region Compute version

            string configuredVersion = WebConfigurationManager.AppSettings["version_num"];
            if (string.IsNullOrEmpty(configuredVersion))
            {
                // With no version_num setting, the executing assembly's four-part version is used.
                configuredVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }// if (string.IsNullOrEmpty(sConfiguredVersion))
            string[] sVersionParts = configuredVersion.Split(".,".ToCharArray());
            _configuredVersionAsYearMonthPatchBuild = sVersionParts[0] + "," + sVersionParts[1] + "," + sVersionParts[2] + "," + sVersionParts[3];

            #endregion

            #region Get the max json length value from the configuration file

            try
            {
                XmlDocument oDocument = new XmlDocument();
                // Setting the resolver to null stops external entities from being resolved while
                // the config file is loaded.
                oDocument.XmlResolver = null;
                SecureXmlDocument.SecureLoad(oDocument, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                XmlNode jsonSerializationNode =
                    oDocument.SelectSingleNode("//system.web.extensions/scripting/webServices/jsonSerialization");
                // Any failure falls to the catch below: a missing node, a missing attribute or a
                // non-integer value.
                __maxJsonLength = int.Parse(jsonSerializationNode.Attributes["maxJsonLength"].Value);
            }
            catch (Exception)
            {
                // if the maxJsonLength attribute doesn't exist in the web.config file, use the default
                // maxJsonLength
                __maxJsonLength = new JavaScriptSerializer().MaxJsonLength;
            }// try/catch

            #endregion

            #region Set the max drop down count

            {
                // get the max drop-down count from the web.config file
                Int64 lMaxDropDownCount = Convert.ToInt64(WebConfigurationManager.AppSettings["maxDropDownCount"]);

                // if the max drop-down count is valid, cache it, else use the default max drop-down count
                if (lMaxDropDownCount > 0)
                {
                    // A zero, negative or missing count keeps the default of 4. A value that is
                    // not a number makes Convert.ToInt64 throw during static initialization.
                    __maxDropDownCount = lMaxDropDownCount;
                }// if (lMaxDropDownCount > 0)

            }// in scope

            #endregion
        }

        readonly private static string __virtualRoot = string.Empty;

        public static string VirtualRoot
        {
            get
            {
                return __virtualRoot;
            }
        }

        readonly private static string __dataSource = string.Empty;

        public static string DataSource
        {
            get
            {
                return __dataSource;
            }
        }

        readonly private static string __webTheme = string.Empty;

        public static string WebTheme
        {
            get
            {
                return __webTheme;
            }
        }

        readonly private static string __targetPage = string.Empty;

        public static string TargetPage
        {
            get
            {
                return __targetPage;
            }
        }

        /// <summary>
        /// The string of allowed function key values
        /// </summary>
        readonly private static string __allowedFunctionKeyList = string.Empty;

        public static string AllowedFunctionKeyList
        {
            get
            {
                return __allowedFunctionKeyList;
            }
        }

        /// <summary>
        /// Value provided by web.config to indicate whether or not to expose a view source button.
        /// </summary>
        readonly private static bool __allowViewSource = false;

        public static bool AllowViewSource
        {
            get
            {
                return __allowViewSource;
            }
        }

        /// <summary>
        /// The maximum number of rows to display in a drop-down control (such as a select list)
        /// </summary>
        readonly private static long __maxDropDownCount = 4;

        public static long MaxDropDownCount
        {
            get
            {
                return __maxDropDownCount;
            }
        }

        public static string Version
        {
            get
            {
                return _configuredVersionAsYearMonthPatchBuild;
            }
        }

        /// <summary>
        /// Mirrored version of "MaxJsonLength" value in web.config
        /// </summary>
        public static int MaxJsonLength
        {
            get
            {
                return __maxJsonLength;
            }
        }

        /// <summary>
        /// Where the browser fetches the viewer's ActiveX controls: web.config's
        /// "ActiveXControlsCodeBasePath" (empty when not set, so only installed controls load).
        /// </summary>
        public static string ActiveXControlsCodeBasePath
        {
            get
            {
                return WebConfigurationManager.AppSettings["ActiveXControlsCodeBasePath"] ?? string.Empty;
            }
        }

        /// <summary>
        /// Where the browser fetches the Application Enabler's ActiveX control: web.config's
        /// "ActiveXAppEnablerCodeBasePath" (empty when not set).
        /// </summary>
        public static string ActiveXAppEnablerCodeBasePath
        {
            get
            {
                return WebConfigurationManager.AppSettings["ActiveXAppEnablerCodeBasePath"] ?? string.Empty;
            }
        }
    }
}
