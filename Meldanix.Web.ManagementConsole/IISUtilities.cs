using System;
using System.Collections.Generic;
using System.DirectoryServices;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Web.Administration;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Instances hold no state of their own; Dispose lets a using block release the static handles.
    /// </summary>
    class IISUtilities : IDisposable
    {
        /// <summary>
        /// Assigned by GetVirtualDirs on IIS 7 or later and released by Dispose.
        /// </summary>
        private static Microsoft.Web.Administration.ServerManager serverManager;
        /// <summary>
        /// Assigned by GetVirtualDirs when the version is below 7.
        /// </summary>
        private static DirectoryEntry iisService;

        public IISUtilities()
        {
        }

        /// <summary>
        /// Each field is set to null after it is disposed, so a second call finds nothing left to
        /// release.
        /// </summary>
        public void Dispose()
        {
            if (serverManager != null)
            {
                serverManager.Dispose();
                serverManager = null;
            }

            if (iisService != null)
            {
                iisService.Dispose();
                iisService = null;
            }
        }

        /// <summary>
        /// Returns one ApplicationConfiguration per directory found, or an empty list. Exceptions
        /// from the registry, ADSI or ServerManager are not caught here and reach the caller.
        /// </summary>
        public static List<ApplicationConfiguration> GetVirtualDirs()
        {
            string target = System.Environment.MachineName;
            List<ApplicationConfiguration> virtualDirs = new List<ApplicationConfiguration>();
            // The machine name is passed, not "localhost"; GetIISVersion reads this machine's own
            // name from the local registry.
            int version = GetIISVersion(target);

            // A missing MajorVersion value yields 0, which also takes this metabase branch.
            if (version < 7)
            {
                iisService = new DirectoryEntry(string.Format("IIS://{0}/W3SVC", target));
                if (iisService != null)
                {
                    foreach (DirectoryEntry site in iisService.Children)
                    {
                        foreach (DirectoryEntry VDirEntry in site.Children)
                        {
                            // Only site children of class IIsWebVirtualDir are walked into, and
                            // the entries listed are their children, not the virtual directory
                            // itself.
                            if (string.Compare(VDirEntry.SchemaClassName, "IIsWebVirtualDir", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                foreach (DirectoryEntry childEntry in VDirEntry.Children)
                                {
                                    string physicalPath = string.Empty;
                                    // The path comes from the entry's own Path property if
                                    // present. An IIsWebDirectory without one is resolved under
                                    // its parent's path: parent C:\inetpub\wwwroot and child App
                                    // give C:\inetpub\wwwroot\App. Any other entry gets an empty
                                    // path.
                                    if (childEntry.Properties.Contains("Path"))
                                    {
                                        physicalPath = childEntry.Properties["Path"].Value.ToString();
                                    }
                                    else if (string.Compare(childEntry.SchemaClassName, "IIsWebDirectory", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        physicalPath = System.IO.Path.Combine(Convert.ToString(VDirEntry.Properties["Path"].Value), childEntry.Name);
                                    }
                                    virtualDirs.Add(new ApplicationConfiguration(childEntry.Name, physicalPath));
                                }
                            }
                        }
                    }
                }
                else
                {
                    throw new System.Exception(Localize.GetString("STR_RC_WEB_APPLICATION_LOAD_ERROR"));
                }
            }
            else
            {
                serverManager = new Microsoft.Web.Administration.ServerManager();
                foreach (Site site in serverManager.Sites)
                {
                    foreach (Microsoft.Web.Administration.Application app in site.Applications)
                    {
                        foreach (Microsoft.Web.Administration.VirtualDirectory vdir in app.VirtualDirectories)
                        {
                            // Every virtual directory of every application in every site is
                            // listed. A null or empty directory name falls back to the
                            // application's name.
                            string vdirName = vdir.Name;
                            if (string.IsNullOrEmpty(vdirName))
                            {
                                vdirName = app.Name;
                            }
                            virtualDirs.Add(new ApplicationConfiguration(vdirName, vdir.PhysicalPath));
                        }
                    }
                }
            }

            return virtualDirs;
        }

        /// <summary>
        /// Compares, ignoring case, the names of the children of each site's IISWebVirtualDir
        /// entries and returns true on the first match. Entries at other levels are not searched.
        /// </summary>
        public static bool DoesVirtualDirectoryExist(string virtualDirName)
        {
            DirectoryEntry iis = new DirectoryEntry(string.Format("IIS://{0}/W3SVC", Environment.MachineName));
            if (iis != null)
            {
                foreach (DirectoryEntry site in iis.Children)
                {
                    foreach (DirectoryEntry VDirEntry in site.Children)
                    {
                        if (VDirEntry.SchemaClassName.Equals("IISWebVirtualDir", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (DirectoryEntry vdir in VDirEntry.Children)
                            {
                                if (vdir.Name.Equals(virtualDirName, StringComparison.OrdinalIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares each child of W3SVC/APPPOOLS with the name, ignoring case; returns false when
        /// none matches.
        /// </summary>
        public static bool DoesApplicationPoolExist(string appPoolName)
        {
            bool doesExist = false;
            DirectoryEntry iisAppPools = new DirectoryEntry(string.Format("IIS://{0}/W3SVC/APPPOOLS", Environment.MachineName));
            if (iisAppPools != null)
            {
                foreach (DirectoryEntry appPool in iisAppPools.Children)
                {
                    if (appPool.Name.Equals(appPoolName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return doesExist;
        }

        /// <summary>
        /// Uses the same walk as DoesVirtualDirectoryExist but returns the first matching entry.
        /// Any exception is logged through ErrorViewerWriter at Error level and turned into null,
        /// so null means either not found or failed.
        /// </summary>
        public static DirectoryEntry GetDirectoryEntry(string virtualDirName)
        {
            try
            {
                DirectoryEntry iis = new DirectoryEntry(string.Format("IIS://{0}/W3SVC", Environment.MachineName));
                if (iis != null)
                {
                    foreach (DirectoryEntry site in iis.Children)
                    {
                        foreach (DirectoryEntry VDirEntry in site.Children)
                        {
                            if (VDirEntry.SchemaClassName.Equals("IISWebVirtualDir", StringComparison.OrdinalIgnoreCase))
                            {
                                foreach (DirectoryEntry vdir in VDirEntry.Children)
                                {
                                    if (vdir.Name.Equals(virtualDirName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        return vdir;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                ErrorViewerWriter.Write(err, null, LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Returns the first pool whose name matches, ignoring case, or null. Unlike
        /// GetDirectoryEntry, this lets exceptions reach the caller.
        /// </summary>
        public static DirectoryEntry GetApplicationPool(string appPoolName)
        {
            DirectoryEntry iisAppPools = new DirectoryEntry(string.Format("IIS://{0}/W3SVC/APPPOOLS", Environment.MachineName));
            if (iisAppPools != null)
            {
                foreach (DirectoryEntry appPool in iisAppPools.Children)
                {
                    if (appPool.Name.Equals(appPoolName, StringComparison.OrdinalIgnoreCase))
                    {
                        return appPool;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads MajorVersion under InetStp. The cast expects a DWORD value, and 0 is returned when
        /// the value is absent. "localhost" or this machine's name, ignoring case, reads the local
        /// registry.
        /// </summary>
        public static int GetIISVersion(string serverName)
        {
            int version = 0;

            if (serverName.Equals("localhost", StringComparison.CurrentCultureIgnoreCase)
                || serverName.Equals(Environment.MachineName, StringComparison.CurrentCultureIgnoreCase))
            {
                using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
                {
                    // The default 0 is a boxed int, so the cast also succeeds when the value is
                    // absent.
                    version = (int)(regKey.GetValue("MajorVersion", 0));
                }
            }
            else
            {
                // Any other name opens HKEY_LOCAL_MACHINE on that machine through the remote
                // registry and reads the same MajorVersion value as the local branch.
                using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, serverName))
                {
                    Microsoft.Win32.RegistryKey regSubKey = regKey.OpenSubKey(@"SOFTWARE\Microsoft\InetStp");
                    version = (int)(regSubKey.GetValue("MajorVersion", 0));
                    regSubKey.Close();
                }
            }
            return version;
        }

    }

    /// <summary>
    /// Exception with a parameterless constructor and a message constructor, and no extra data.
    /// </summary>
    public class IISMissingException : Exception
    {
        public IISMissingException() { }
        public IISMissingException(string message) : base(message) { }
    }
}
