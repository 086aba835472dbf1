using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Deployment.Client.Registration
{
    /// <summary>
    /// The RegistrationService class provides methods for self-registering applications with a manifest and for locating these registered instances.
    /// </summary>
    public class RegistrationService
    {
        /// <summary>
        /// Instance name used when the application is not a ClickOnce deployment or its name holds
        /// no bracketed instance.
        /// </summary>
        const string DEFAULTNAME = "<Default>";

        /// <summary>
        /// Registers the calling application
        /// </summary>
        /// <param name="applicationGuid">Guid that uniquely identifies this application.</param>
        public static void Register(Guid applicationGuid)
        {
            Register(applicationGuid, false);
        }

        /// <summary>
        /// Records the calling program's path under HKCU for the given guid and instance name,
        /// replacing any earlier entry with the same name.
        /// </summary>
        public static void Register(Guid applicationGuid, bool addin)
        {
            // Runs before the guid check, so stale entries are removed even when registration then
            // fails.
            CleanUpOldInstances();

            if (applicationGuid == System.Guid.Empty)
                throw new RegistrationException("Meldanix.Deployment.Client was unable to register the current application. " +
                    "The calling assembly must have a RegistrationAttribute declared.");

            try
            {
                var name = GetCurrentDeploymentInstanceName();
                if (name == null)
                    name = DEFAULTNAME;

                var thisAppPath = string.Empty;
                if (addin)
                {
                    // For an add-in the host process is the office application, so the path of the
                    // calling assembly is recorded instead of the process executable.
                    var uri = new Uri(Assembly.GetCallingAssembly().CodeBase);
                    thisAppPath = uri.LocalPath;
                }
                else
                {
                    thisAppPath = Process.GetCurrentProcess().MainModule.FileName;
                }

                RegisterInstance(RegistryRoot.HKCU, applicationGuid, name, thisAppPath);
            }
            catch (Exception ex)
            {
                // Every failure, including a missing main module or registry access errors,
                // surfaces as a RegistrationException with the cause attached.
                throw new RegistrationException("Meldanix.Deployment.Client was unable to register the current application.", ex);
            }
        }

        /// <summary>
        /// Returns the ClickOnce remote URL used to execute/install the app, or null. 
        /// </summary>
        /// <returns>Returns the ClickOnce remote URL used to execute/install the app, or null.</returns>
        public static string GetCurrentDeploymentInstanceName()
        {
            // Null only until the end; the method always returns a non-empty name.
            string instanceName = null;

            try
            {
                if (ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment != null)
                {
                    instanceName = string.Empty;
                    var appFullName = ApplicationDeployment.CurrentDeployment.UpdatedApplicationFullName;
                    // Keeps the text after the first '#' and then after the first '/', then drops
                    // everything from the first comma; IndexOf returning -1 makes each Substring
                    // start at 0, so a missing marker leaves the text unchanged.
                    appFullName = appFullName.Substring(appFullName.IndexOf("#") + 1);
                    appFullName = appFullName.Substring(appFullName.IndexOf("/") + 1);
                    appFullName = appFullName.Split(',')[0];

                    // The name is the text between the first '[' and the last ']'; a '[' at
                    // position 0 is ignored because start must be greater than zero.
                    int start = appFullName.IndexOf("[");
                    if (start > 0)
                    {
                        int end = appFullName.LastIndexOf("]");
                        if (end > 0 && end > start)
                        {
                            // For "app[Test]" start is 3 and end is 8, giving Substring(4, 4) =
                            // "Test".
                            instanceName = appFullName.Substring(start + 1, end - start - 1);
                        }
                    }
                }
            }
            catch
            {
                // Any exception while reading the deployment falls back to the default name rather
                // than failing registration.
                instanceName = DEFAULTNAME;
            }

            if (string.IsNullOrEmpty(instanceName))
                instanceName = DEFAULTNAME;

            return instanceName;
        }

        /// <summary>
        /// Returns the local file path of the client application that should be launched
        /// for the specified registration ID. If multiple versions of the client are registered,
        /// this method will return the most recently registered executable path.
        /// </summary>
        /// <param name="appGuid">Guid that uniquely identifies a registered client.</param>
        /// <returns>The file path of the client executable.</returns>
        public static string GetRegisteredPath(string appGuid)
        {
            return GetRegisteredPath(new Guid(appGuid));
        }

        /// <summary>
        /// Returns the local file path of the client application that should be launched
        /// for the specified registration ID. If multiple versions of the client are registered,
        /// this method will return the most recently registered executable path.
        /// </summary>
        /// <param name="appGuid">Guid that uniquely identifies a registered client.</param>
        /// <returns>The file path of the client executable.</returns>
        public static string GetRegisteredPath(Guid appGuid)
        {
            // Entries whose file no longer exists are removed first so they cannot be chosen as
            // the newest.
            CleanUpOldInstances();

            DateTime? lastRegisterDate = null;
            string lastInstallPath = null;

            string keyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());
            using (RegistryKey registrationKey = Registry.CurrentUser.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree))
            {
                if (registrationKey != null)
                {
                    foreach (string instanceName in registrationKey.GetSubKeyNames())
                    {
                        using (RegistryKey instanceKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadSubTree))
                        {
                            string installPath = (string)instanceKey.GetValue("InstallPath", string.Empty);
                            // Dates are stored as invariant-culture UTC text; a missing or
                            // malformed value makes Parse throw, which this method does not catch.
                            DateTime registerDate = DateTime.Parse(
                                (string)instanceKey.GetValue("RegisterDate", string.Empty),
                                System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();

                            // A strictly later date wins, so on a tie the first instance
                            // enumerated is kept.
                            if (!lastRegisterDate.HasValue || DateTime.Compare(registerDate, lastRegisterDate.Value) > 0)
                            {
                                lastRegisterDate = registerDate;
                                lastInstallPath = installPath;
                            }
                        }
                    }
                }
            }

            keyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());
            using (RegistryKey registrationKey = Registry.LocalMachine.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree))
            {
                if (registrationKey != null)
                {
                    // An HKLM key with no instances returns at once, keeping any HKCU path
                    // already found above.
                    if (registrationKey.SubKeyCount == 0) return lastInstallPath ?? string.Empty;

                    foreach (string instanceName in registrationKey.GetSubKeyNames())
                    {
                        using (RegistryKey instanceKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadSubTree))
                        {
                            string installPath = (string)instanceKey.GetValue("InstallPath", string.Empty);
                            DateTime registerDate = DateTime.Parse(
                                (string)instanceKey.GetValue("RegisterDate", string.Empty),
                                System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();

                            // HKLM entries compete with the HKCU result by date, so the newest
                            // across both roots is returned.
                            if (!lastRegisterDate.HasValue || DateTime.Compare(registerDate, lastRegisterDate.Value) > 0)
                            {
                                lastRegisterDate = registerDate;
                                lastInstallPath = installPath;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(lastInstallPath))
            {
                return lastInstallPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the local file path of the client application instance that should be launched
        /// for the specified registration ID and instance name.
        /// </summary>
        /// <param name="appGuid">Guid that uniquely identifies a registered client.</param>
        /// <param name="instanceName">Name of the instance to retrieve the path for.</param>
        /// <returns>The file path of the client executable.</returns>
        public static string GetRegisteredPath(string appGuid, string instanceName)
        {
            return GetRegisteredPath(new Guid(appGuid), instanceName);
        }

        /// <summary>
        /// Returns the local file path of the client application instance that should be launched
        /// for the specified registration ID and instance name.
        /// </summary>
        /// <param name="appGuid">Guid that uniquely identifies a registered client.</param>
        /// <param name="instanceName">Name of the instance to retrieve the path for.</param>
        /// <returns>The file path of the client executable.</returns>
        public static string GetRegisteredPath(Guid appGuid, string instanceName)
        {
            // Only HKCU is searched for a named instance; HKLM entries are never returned here.
            CleanUpOldInstances();

            string keyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());
            RegistryKey registrationKey = null;
            try
            {
                registrationKey = Registry.CurrentUser.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadSubTree);

                if (registrationKey != null)
                {
                    RegistryKey instanceKey = null;
                    try
                    {
                        instanceKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadSubTree);

                        if (instanceKey != null)
                        {
                            // Returns an empty string when the instance exists but has no
                            // InstallPath value.
                            return (string)instanceKey.GetValue("InstallPath", string.Empty);
                        }
                    }
                    finally
                    {
                        if (instanceKey != null) instanceKey.Close();
                    }
                }
            }
            finally
            {
                if (registrationKey != null) registrationKey.Close();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the instance names that have been registered for the given appication registration ID.
        /// </summary>
        /// <param name="appGuid">The registration guid of the application.</param>
        /// <returns>The list of instance names that have been registered.</returns>
        public static IEnumerable<string> GetInstanceNames(string appGuid)
        {
            return GetInstanceNames(new Guid(appGuid));
        }

        /// <summary>
        /// Returns the instance names that have been registered for the given appication registration ID.
        /// </summary>
        /// <param name="appGuid">The registration guid of the application.</param>
        /// <returns>The list of instance names that have been registered.</returns>
        public static IEnumerable<string> GetInstanceNames(Guid appGuid)
        {
            string registrationKeyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());
            RegistryKey registrationKey = null;
            try
            {
                registrationKey = Registry.CurrentUser.OpenSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadSubTree);

                if (registrationKey != null)
                {
                    foreach (string instanceName in registrationKey.GetSubKeyNames())
                    {
                        yield return instanceName;
                    }
                }
            }
            finally
            {
                if (registrationKey != null) registrationKey.Close();
            }
        }

        /// <summary>
        /// Adds an instance registration
        /// </summary>
        private static void RegisterInstance(RegistryRoot root, Guid appGuid, string instanceName, string appPath)
        {
            RegistryKey rootKey = null;

            switch (root)
            {
                case RegistryRoot.HKCU: rootKey = Registry.CurrentUser; break;
                case RegistryRoot.HKLM: rootKey = Registry.LocalMachine; break;
            }

            string registrationKeyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());
            RegistryKey registrationKey = null;
            try
            {
                registrationKey = rootKey.OpenSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (registrationKey == null)
                    registrationKey = rootKey.CreateSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

                RegistryKey instanceKey = null;
                try
                {
                    instanceKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    if (instanceKey == null)
                        instanceKey = registrationKey.CreateSubKey(instanceName, RegistryKeyPermissionCheck.ReadWriteSubTree);

                    instanceKey.SetValue("InstallPath", appPath);
                    // Stored in UTC with the invariant culture so GetRegisteredPath can parse it
                    // on any locale and convert back to local time.
                    instanceKey.SetValue("RegisterDate", DateTime.Now.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                finally
                {
                    if (instanceKey != null) instanceKey.Close();
                }
            }
            finally
            {
                if (registrationKey != null) registrationKey.Close();
            }
        }

        /// <summary>
        /// This will loop through both HKCU and HKLM and remove any paths that are invalid.  This will NOT remove versions that simply are not running.
        /// On a network path, it's possible that the drive is reloaded to point to a different location and the folder doesn't exist.
        /// This will remove any of the paths that don't exist.
        /// </summary>
        private static void CleanUpOldInstances()
        {
            try
            {
                // HKCU failures are logged but never stop the caller's lookup or registration.
                CleanUpOldInstances(Registry.CurrentUser);
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(ex);
            }

            try
            {
                // HKLM usually needs elevated rights to write, so failures there are ignored.
                CleanUpOldInstances(Registry.LocalMachine);
            }
            catch
            {
                // Don't worry about this. Some users can't get to the LocalMachine stuff.
            }
        }

        /// <summary>
        /// Removes the registered instances below the given registry root whose paths don't exist,
        /// and any application registrations left without instances.
        /// </summary>
        private static void CleanUpOldInstances(RegistryKey registryRoot)
        {
            using (RegistryKey registrationKey = registryRoot.OpenSubKey(@"SOFTWARE\Meldanix\Registration", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (registrationKey == null) return;

                foreach (string appGuid in registrationKey.GetSubKeyNames())
                {
                    using (RegistryKey appIdKey = registrationKey.OpenSubKey(appGuid, RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        // Returns from the whole cleanup rather than skipping to the next guid, so
                        // later guids are not cleaned in this pass.
                        if (appIdKey == null) return;

                        foreach (string instanceName in appIdKey.GetSubKeyNames())
                        {
                            using (RegistryKey instanceKey = appIdKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadSubTree))
                            {
                                if (instanceKey != null)
                                {
                                    // An instance without an InstallPath value makes ToString
                                    // throw, ending the cleanup for this root.
                                    string installPath = instanceKey.GetValue("InstallPath").ToString();
                                    if (!File.Exists(installPath))
                                    {
                                        // The instance key is closed before its deletion so no
                                        // open handle remains on it.
                                        instanceKey.Close();
                                        appIdKey.DeleteSubKey(instanceName);
                                    }
                                }
                            }
                        }

                        // SubKeyCount is read after the deletions above, so a guid whose instances
                        // were all removed is itself deleted.
                        if (appIdKey.SubKeyCount == 0)
                        {
                            appIdKey.Close();
                            registrationKey.DeleteSubKey(appGuid);
                        }
                    }
                }
            }
        }
    }
}
