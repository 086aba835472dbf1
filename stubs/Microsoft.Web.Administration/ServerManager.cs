// Stand-in for Microsoft.Web.Administration (not served by any registry here).
using System;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// Reads IIS's applicationHost.config: the file that the environment variable
    /// IIS_APPLICATIONHOST_CONFIG names, else the one under %windir%\System32\inetsrv\config. The
    /// file is read on first use; when it is absent, that use throws <see cref="FileNotFoundException"/>.
    /// Attribute values are the strings the file holds.
    /// </summary>
    public sealed class ServerManager : IDisposable
    {
        private XDocument _document;

        /// <summary>
        /// The path of the applicationHost.config file read.
        /// </summary>
        public static string ApplicationHostConfigurationPath
        {
            get
            {
                string configured = Environment.GetEnvironmentVariable("IIS_APPLICATIONHOST_CONFIG");
                if (!string.IsNullOrEmpty(configured))
                {
                    return configured;
                }

                string windir = Environment.GetEnvironmentVariable("windir") ?? string.Empty;
                return Path.Combine(windir, "System32", "inetsrv", "config", "applicationHost.config");
            }
        }

        /// <summary>
        /// The sites of system.applicationHost/sites.
        /// </summary>
        public SiteCollection Sites
        {
            get { return new SiteCollection(GetApplicationHostConfiguration().GetSection("system.applicationHost/sites")); }
        }

        /// <summary>
        /// The application pools of system.applicationHost/applicationPools.
        /// </summary>
        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(GetApplicationHostConfiguration().GetSection("system.applicationHost/applicationPools")); }
        }

        /// <summary>
        /// Writes the changes made through this manager's elements back to applicationHost.config.
        /// </summary>
        public void CommitChanges()
        {
            if (_document != null)
            {
                _document.Save(ApplicationHostConfigurationPath);
            }
        }

        public Configuration GetApplicationHostConfiguration()
        {
            if (_document == null)
            {
                _document = XDocument.Load(ApplicationHostConfigurationPath);
            }

            return new Configuration(_document);
        }

        public void Dispose()
        {
            _document = null;
        }
    }
}
