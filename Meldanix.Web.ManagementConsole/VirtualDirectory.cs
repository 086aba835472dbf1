using System;
using System.CodeDom;
using System.DirectoryServices;
using System.Security.Principal;
using Meldanix.Web.ManagementConsole.LateBinding;
using System.Security.AccessControl;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Represents a VirtualDirectory for accessing via a Web Request.
    /// </summary>
    public sealed class VirtualDirectory : IDisposable
    {
        private long _siteId;
        private string _siteName;
        private string _name;
        private string _appName;
        private string _physicalPath;
        private string _locationPath;
        private DirectoryEntry _directoryEntry;
        private DirectoryEntry _directoryEntryParent;
        private ServerManager _serverManager;
        private ManagementConsole.LateBinding.ServerManager _microsoftServerManager;
        private Meldanix.Web.ManagementConsole.LateBinding.VirtualDirectory _microsoftVirtualDirectory;
        private ManagementConsole.LateBinding.Application _microsoftApplication;

        internal VirtualDirectory(ServerManager serverManager, string name, long siteId, string siteName, string appName)
        {
            _serverManager = serverManager;
            _name = name;
            _siteId = siteId;
            _siteName = siteName;
            _appName = appName;

            // A null application name is passed through unchanged, while any other name gets a
            // leading slash to match the keys of the applications collection.
            string tmpAppName = appName;
            if (tmpAppName != null)
            {
                tmpAppName = Utility.PrependSlash(_appName);
            }

            // Virtual directory keys are looked up with a leading slash, so the name is normalised
            // before indexing.
            string tmpName = Utility.PrependSlash(_name);

            _microsoftServerManager = _serverManager.MicrosoftServerManager;
            // Lookups throw or return null if the site, application or directory does not exist;
            // nothing here guards against that.
            _microsoftApplication = _microsoftServerManager.Sites[_siteName].Applications[tmpAppName];
            _microsoftVirtualDirectory = _microsoftApplication.VirtualDirectories[tmpName];

            // The physical path is read once and cached; later changes made outside this object
            // are not reflected.
            _physicalPath = _microsoftApplication.VirtualDirectories[tmpName].PhysicalPath;
            // For example, site "Default" and name "docs" give "Default/docs".
            _locationPath = string.Format("{0}/{1}", _siteName, _name);
        }

        /// <summary>
        /// Name of the Virtual Directory
        /// </summary>
        public string Name
        {
            get
            {
                // The stored name may carry leading slashes; they are removed for display, so
                // "/docs" and "docs" both read as "docs".
                return _name.TrimStart(new char[] { '/' });
            }
        }

        /// <summary>
        /// Name of the Site this virtualdirectory belongs to.
        /// </summary>
        public string SiteName
        {
            get
            {
                return _siteName;
            }
        }

        /// <summary>
        /// Name of the web application, or null if this virtualdirectory is not part of a web application.
        /// </summary>
        public string AppName
        {
            get
            {
                return _appName;
            }
        }

        /// <summary>
        /// Identifier used by the web server to identify this Site.
        /// </summary>
        public long SiteId
        {
            get
            {
                return _siteId;
            }
        }

        /// <summary>
        /// The Physical path of the VirtualDirectory.
        /// </summary>
        public string PhysicalPath
        {
            get
            {
                return _physicalPath;
            }
            set
            {
                // The new path is written and committed before the cache is updated, so a failed
                // commit leaves the cached value unchanged.
                _microsoftVirtualDirectory.PhysicalPath = value;
                _microsoftServerManager.CommitChanges();
                _physicalPath = value;
            }
        }

        /// <summary>
        /// Directory entry.
        /// </summary>
        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                return _directoryEntry;
            }
        }

        /// <summary>
        /// Directory entry of the parent.
        /// </summary>
        internal DirectoryEntry DirectoryEntryParent
        {
            get
            {
                return _directoryEntryParent;
            }
        }

        /// <summary>
        /// Disposes of the resources obtained by this VirtualDirectory.
        /// </summary>
        public void Dispose()
        {
            // Each entry is set to null after disposal so that calling Dispose twice does nothing.
            if (_directoryEntry != null)
            {
                _directoryEntry.Dispose();
                _directoryEntry = null;
            }

            if (_directoryEntryParent != null)
            {
                _directoryEntryParent.Dispose();
                _directoryEntryParent = null;
            }
        }

        /// <summary>
        /// ToString() for VirtualDirectory prints out it's name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name = {0}", _name);
        }


    }
}
