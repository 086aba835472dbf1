/*
 * Wraps one application of a site and edits its web configuration. The constructor finds the
 * late-bound application by site name and full name through ServerManager.MicrosoftServerManager.
 * It caches the pool name and root physical path and fills a VirtualDirectoryCollection. Every
 * setter writes through the late-bound objects and calls CommitChanges at once. Section-based
 * members first re-fetch either the application's web configuration or the host configuration.
 * Host-level sections are addressed by _locationPath, which has the form "site/name".
 */
using System;
using System.DirectoryServices;

namespace Meldanix.Web.ManagementConsole
{
    public sealed class Application : IDisposable
    {
        private long _siteId;
        private string _siteName;
        private string _name;
        private string _applicationPoolName;
        private string _physicalPath;
        private string _locationPath;
        /// <summary>
        /// Dispose releases these two entries and sets them to null.
        /// </summary>
        private DirectoryEntry _directoryEntry;
        private DirectoryEntry _directoryEntryParent;
        private ServerManager _serverManager;
        private LateBinding.ServerManager _microsoftServerManager;
        private LateBinding.Application _microsoftApplication;
        private LateBinding.Configuration _applicationConfig;
        private LateBinding.Configuration _applicationHostConfig;
        private VirtualDirectoryCollection _virtualDirectories;

        /// <summary>
        /// name is used for the location path and the collection, while fullName is the key used to
        /// look the application up in the site's Applications.
        /// </summary>
        internal Application(ServerManager serverManager, string name, string fullName, long siteId, string siteName)
        {
            _serverManager = serverManager;
            _name = name;
            _siteId = siteId;
            _siteName = siteName;
            _virtualDirectories = new VirtualDirectoryCollection(_serverManager, _siteName, _siteId, _name);

            _microsoftServerManager = _serverManager.MicrosoftServerManager;
            _microsoftApplication = _microsoftServerManager.Sites[_siteName].Applications[fullName];
            _applicationPoolName = _microsoftApplication.ApplicationPoolName;
            // The physical path is that of the application's root virtual directory, the one at
            // path "/".
            _physicalPath = _microsoftApplication.VirtualDirectories["/"].PhysicalPath;
            // For example, site "Default Web Site" with name "app" gives "Default Web Site/app",
            // the location used for every host-level section below.
            _locationPath = string.Format("{0}/{1}", _siteName, _name);

            // Each late-bound virtual directory becomes a VirtualDirectory built with fullName and
            // is added to the collection.
            foreach (LateBinding.VirtualDirectory virtualDirectory in _microsoftApplication.VirtualDirectories)
            {
                using (var wamcVirtualDirectory = new VirtualDirectory(_serverManager, virtualDirectory.Path, _siteId, _siteName, fullName))
                {
                    _virtualDirectories.Add(wamcVirtualDirectory);
                }
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public string SiteName
        {
            get { return _siteName; }
        }

        public long SiteId
        {
            get { return _siteId; }
        }

        public string PhysicalPath
        {
            // Returns the value cached at construction or by the last set, without re-reading the
            // server.
            get { return _physicalPath; }

            // The write is committed before the cache is updated, so if CommitChanges throws, the
            // getter still returns the old path.
            set
            {
                _microsoftApplication.VirtualDirectories["/"].PhysicalPath = value;
                _microsoftServerManager.CommitChanges();
                _physicalPath = value;
            }
        }

        public string ApplicationPoolName
        {
            get { return _applicationPoolName; }

            set
            {
                _microsoftApplication.ApplicationPoolName = value;
                _microsoftServerManager.CommitChanges();
                _applicationPoolName = value;
            }
        }

        /// <summary>
        /// Write-only: clears the defaultDocument files list and adds one entry, so after a set the
        /// list holds exactly this file name.
        /// </summary>
        public string DefaultDocument
        {
            set
            {
                RefreshApplicationConfig();
                var section = _applicationConfig.GetSection("system.webServer/defaultDocument");
                var files = section.GetCollection("files");
                files.Clear();
                var filename = files.CreateElement();
                filename["value"] = value;
                files.Add(filename);
                _microsoftServerManager.CommitChanges();
            }
        }

        /// <summary>
        /// EnableSsl and EnableSsl128 both write the same sslFlags attribute, so the last one set
        /// wins. Setting either to false writes "None" and clears what the other set.
        /// </summary>
        public bool EnableSsl
        {
            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/access", _locationPath);
                if (value)
                {
                    section["sslFlags"] = "Ssl";
                }
                else
                {
                    section["sslFlags"] = "None";
                }
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool EnableSsl128
        {
            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/access", _locationPath);
                if (value)
                {
                    section["sslFlags"] = "Ssl, Ssl128";
                }
                else
                {
                    section["sslFlags"] = "None";
                }
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool AnonymousAuthentication
        {
            // Re-fetches the host configuration on every read, so the value reflects what is
            // committed rather than a cached copy.
            get
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/anonymousAuthentication", _locationPath);
                // Convert.ToBoolean turns a null attribute value into false.
                return Convert.ToBoolean(section["enabled"]);
            }

            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/anonymousAuthentication", _locationPath);
                section["enabled"] = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool WindowsAuthentication
        {
            get
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                return Convert.ToBoolean(section["enabled"]);
            }

            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                section["enabled"] = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        /// <summary>
        /// KernelMode and AppPoolCredentials are further attributes of the windowsAuthentication
        /// section, read and written the same way as its enabled flag.
        /// </summary>
        public bool KernelMode
        {
            get
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                return Convert.ToBoolean(section["useKernelMode"]);
            }

            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                section["useKernelMode"] = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        public bool AppPoolCredentials
        {
            get
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                return Convert.ToBoolean(section["useAppPoolCredentials"]);
            }

            set
            {
                RefreshApplicationHostConfig();
                var section = _applicationHostConfig.GetSection("system.webServer/security/authentication/windowsAuthentication", _locationPath);
                section["useAppPoolCredentials"] = value;
                _microsoftServerManager.CommitChanges();
            }
        }

        /// <summary>
        /// Write-only. Zero turns client caching off and leaves any stored max age in place. Any
        /// other value sets a max age of that many days; for example, 7 becomes a TimeSpan of 7
        /// days with mode "UseMaxAge". The ushort type caps it at 65535 days.
        /// </summary>
        public UInt16 ExpirationInDays
        {
            set
            {
                RefreshApplicationConfig();
                var section = _applicationConfig.GetSection("system.webServer/staticContent");
                var clientCache = section.GetChildElement("clientCache");
                if (value == 0)
                {
                    clientCache["cacheControlMode"] = "DisableCache";
                }
                else
                {
                    var ts = new TimeSpan(value, 0, 0, 0);
                    clientCache["cacheControlMaxAge"] = ts;
                    clientCache["cacheControlMode"] = "UseMaxAge";
                }
                _microsoftServerManager.CommitChanges();
            }
        }

        public VirtualDirectoryCollection VirtualDirectories
        {
            get { return _virtualDirectories; }
        }

        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                return _directoryEntry;
            }
        }

        internal DirectoryEntry DirectoryEntryParent
        {
            get
            {
                return _directoryEntryParent;
            }
        }

        /// <summary>
        /// Only the two DirectoryEntry objects are released; the late-bound objects and the virtual
        /// directory collection are left alone. A second call does nothing because both fields are
        /// nulled.
        /// </summary>
        public void Dispose()
        {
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

        public override string ToString()
        {
            return string.Format("Name = {0}", _name);
        }

        /// <summary>
        /// Returns true only when a mapping was added and committed. If the extension already has a
        /// mapping, it returns false and leaves the existing MIME type unchanged, even if it
        /// differs.
        /// </summary>
        public Boolean AddMimeType(String FileExtension, String MimeType)
        {
            Boolean item_added = false;
            Boolean item_found = false;

            RefreshApplicationConfig();
            var section = _applicationConfig.GetSection("system.webServer/staticContent");
            var collection = section.GetCollection();

            foreach (LateBinding.ConfigurationElement mime in collection)
            {
                // Only mimeMap elements are compared; other kinds of element in the staticContent
                // collection are skipped.
                if (mime.ElementTagName == "mimeMap")
                {
                    // The match ignores case, so ".JSON" counts as a duplicate of ".json".
                    if (string.Compare(mime["fileExtension"].ToString(), FileExtension, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        item_found = true;
                        break;
                    }
                }
            }

            if (!item_found)
            {
                var newmimeType = collection.CreateElement("mimeMap");
                newmimeType["fileExtension"] = FileExtension;
                newmimeType["mimeType"] = MimeType;
                collection.Add(newmimeType);
                item_added = true;
                _microsoftServerManager.CommitChanges();
            }

            return item_added;
        }

        /// <summary>
        /// An entry counts as a duplicate only when both name and value match, ignoring case. The
        /// same name with a different value therefore adds a second header entry rather than
        /// replacing the first.
        /// </summary>
        public Boolean AddHttpHeader(String Name, String Value)
        {
            Boolean item_added = false;
            Boolean item_found = false;

            RefreshApplicationConfig();
            var section = _applicationConfig.GetSection("system.webServer/httpProtocol");
            var headers = section.GetCollection("customHeaders");

            foreach (LateBinding.ConfigurationElement header in headers)
            {
                if (string.Compare(header["name"].ToString(), Name, StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(header["value"].ToString(), Value, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    item_found = true;
                    break;
                }
            }

            if (!item_found)
            {
                var newHeader = headers.CreateElement("add");
                newHeader["name"] = Name;
                newHeader["value"] = Value;
                headers.Add(newHeader);
                item_added = true;
                _microsoftServerManager.CommitChanges();
            }

            return item_added;
        }

        /// <summary>
        /// Fetches a fresh web configuration for the application before each use, so sections are
        /// read from its current state; CommitChanges on the server manager then saves the edits.
        /// </summary>
        private void RefreshApplicationConfig()
        {
            _applicationConfig = _microsoftApplication.GetWebConfiguration();
        }

        /// <summary>
        /// Does the same for the server-wide host configuration, where sections are scoped with
        /// _locationPath.
        /// </summary>
        private void RefreshApplicationHostConfig()
        {
            _applicationHostConfig = _microsoftServerManager.GetApplicationHostConfiguration();
        }
    }
}
