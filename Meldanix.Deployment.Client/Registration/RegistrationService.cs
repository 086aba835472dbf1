namespace Meldanix.Deployment.Client.Registration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using Meldanix.Logging;
    using Microsoft.Win32;
    using System.Deployment.Application;

    /// <summary>
    /// Registration provider for the Meldanix.Deployment.Client
    /// </summary>
    public class RegistrationService
    {
        /// <summary>
        /// The default instance name for the registration
        /// </summary>
        private const string DEFAULTNAME = "<Default>";

        /// <summary>
        /// The registration should only be performed once, when the application starts
        /// </summary>
        /// <param name="applicationGuid">The guid.</param>
        public static void Register(Guid applicationGuid)
        {
            RegistrationService.Register(applicationGuid, false);
        }

        /// <summary>
        /// Registers the specified guid.
        /// The registration should only be performed once, when the application starts.
        /// </summary>
        /// <param name="applicationGuid">The guid.</param>
        /// <param name="addin">Set to <code>true</code> if the code is running in an addin (such as a COM addin, or a
        /// SMART part addin), otherwise <code>false</code> for a stand-alone application</param>
        public static void Register(Guid applicationGuid, bool addin)
        {
            // Stale entries are pruned before the empty-guid check, so even a call that is about
            // to throw still cleans the registry.
            CleanUpOldInstances();

            if (applicationGuid == Guid.Empty)
            {
                throw new RegistrationException("Meldanix.Deployment.Client was unable to register the current application. The calling assembly must have a RegistrationAttribute declared.");
            }

            try
            {
                // The instance name becomes the registry subkey name, so one application guid can
                // hold several side-by-side deployments.
                string currentDeploymentInstanceName = GetCurrentDeploymentInstanceName() ?? DEFAULTNAME;

                string appPath = String.Empty;

                if (addin)
                {
                    // we want to get the location of the AddinAssembly, not the current application.
                    Uri addinPath = new Uri(Assembly.GetCallingAssembly().CodeBase);
                    appPath = addinPath.LocalPath;
                }
                else
                {
                    // For a stand-alone application the host executable is the registered path.
                    appPath = Process.GetCurrentProcess().MainModule.FileName;
                }

                // Registration is always written under HKCU; HKLM entries are only read and pruned
                // here.
                RegistrationService.RegisterInstance(RegistryRoot.HKCU, applicationGuid, currentDeploymentInstanceName, appPath);
            }
            catch (Exception ex)
            {
                // Every failure, including registry access errors, reaches the caller as a
                // RegistrationException.
                throw new RegistrationException(string.Format("Meldanix.Deployment.Client was unable to register the current application.", ex));
            }
        }

        /// <summary>
        /// Gets the name of the current deployment instance.
        /// </summary>
        /// <returns>the name of the current instance</returns>
        public static string GetCurrentDeploymentInstanceName()
        {
            string result = null;

            try 
            {
                // we need to check if the app is clickonce, as an attempt to read ApplicationDeployment's current instance will
                // throw an exception if you are not clickonce deployed
                if(ApplicationDeployment.IsNetworkDeployed && ApplicationDeployment.CurrentDeployment != null) 
                {
                    // Empty rather than null, so a name without brackets still ends up as
                    // DEFAULTNAME below.
                    result = string.Empty;

                    // if we are on a clickonce system, use this information to create our unique key name, appending the 
                    // name of the instance.
                    string fullName = ApplicationDeployment.CurrentDeployment.UpdatedApplicationFullName;
                    // Example: "a#b/c[x], d" becomes "b/c[x], d", then "c[x], d", then "c[x]", and
                    // the instance name is "x". IndexOf returns -1 when the character is missing,
                    // so +1 gives 0 and the whole string is kept.
                    fullName = fullName.Substring(fullName.IndexOf("#") + 1);
                    fullName = fullName.Substring(fullName.IndexOf("/") + 1);
                    fullName = fullName.Split(',')[0];

                    int iStart = fullName.IndexOf("[");
                    // A '[' at position 0 is ignored because the test is greater than zero.
                    if(iStart > 0)
                    {
                        int iEnd = fullName.LastIndexOf("]");
                        if(iEnd > 0 && iEnd > iStart)
                        {
                            // Takes the text between the first '[' and the last ']'.
                            result = fullName.Substring(iStart + 1, iEnd - iStart - 1);
                        }
                    }
                }
            }
            catch
            {
                // Any failure while reading deployment data falls back to the default instance.
                result = DEFAULTNAME;
            }

            if (string.IsNullOrEmpty(result))
            {
                result = DEFAULTNAME;
            }

            return result;
        }

        /// <summary>
        /// Retrieve the path on disk to the most recently registered executable for the appcode.
        /// </summary>
        /// <param name="appGuid">appcode</param>
        /// <returns>the path of the executing application. Returns <code>String.Empty</code> if unable to locate the registered component.</returns>
        public static string GetRegisteredPath(string appGuid)
        {
            return GetRegisteredPath(new Guid(appGuid));
        }

        /// <summary>
        /// Retrieve the path on disk to the most recently registered executable for the appcode,
        /// looking at all its registered instances.
        /// </summary>
        /// <param name="appGuid">appcode</param>
        /// <returns>the path of the executing application. Returns <code>String.Empty</code> if unable to locate the registered component.</returns>
        public static string GetRegisteredPath(Guid appGuid)
        {
            CleanUpOldInstances();

            DateTime? mostRecentDate = null;
            string latestInstallPath = null;

            // First check in the current user registrations
            string registrationKeyPathInCurrentUser = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());

            using (RegistryKey registrationKeyInCurrentUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registrationKeyPathInCurrentUser, RegistryKeyPermissionCheck.ReadSubTree))
            {
                if (registrationKeyInCurrentUser != null)
                {
                    foreach (string subKeyName in registrationKeyInCurrentUser.GetSubKeyNames())
                    {
                        using (RegistryKey instanceRegistrationSubKey = registrationKeyInCurrentUser.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree))
                        {
                            string currentInstallPath = (string)instanceRegistrationSubKey.GetValue(@"InstallPath", string.Empty);
                            // RegisterDate is stored as invariant-culture UTC text. A missing
                            // value yields an empty string, Parse then throws, and the exception
                            // leaves this method.
                            DateTime registrationDate = DateTime.Parse((string)instanceRegistrationSubKey.GetValue(@"RegisterDate", string.Empty), CultureInfo.InvariantCulture).ToLocalTime();

                            // Among the instances, the one with the newest RegisterDate wins.
                            if (!mostRecentDate.HasValue || 
                                DateTime.Compare(registrationDate, mostRecentDate.Value) > 0)
                            {
                                mostRecentDate = registrationDate;
                                latestInstallPath = currentInstallPath;
                            }
                        }
                    }
                }
            }

            // Secondly, check in the machine installation registrations, which override the current user registrations
            string registrationKeyPathInLocalMachine = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());

            using (RegistryKey registrationKeyInLocalMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registrationKeyPathInLocalMachine, RegistryKeyPermissionCheck.ReadSubTree))
            {
                if (registrationKeyInLocalMachine != null)
                {
                    // An HKLM key with no instances returns whatever HKCU path was already found.
                    if (registrationKeyInLocalMachine.SubKeyCount == 0)
                    {
                        return latestInstallPath ?? string.Empty;
                    }

                    foreach (string subKeyName in registrationKeyInLocalMachine.GetSubKeyNames())
                    {
                        using (RegistryKey instanceRegistrationSubKey = registrationKeyInLocalMachine.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree))
                        {
                            string currentInstallPath = (string)instanceRegistrationSubKey.GetValue(@"InstallPath", string.Empty);
                            DateTime registrationDate = DateTime.Parse((string)instanceRegistrationSubKey.GetValue(@"RegisterDate", string.Empty), CultureInfo.InvariantCulture).ToLocalTime();

                            // HKLM entries replace the HKCU result only when strictly newer, so on
                            // equal dates the HKCU path is kept.
                            if (!mostRecentDate.HasValue ||
                                DateTime.Compare(registrationDate, mostRecentDate.Value) > 0)
                            {
                                mostRecentDate = registrationDate;
                                latestInstallPath = currentInstallPath;
                            }
                        }
                    }
                }
            }

            // An entry without InstallPath reads as empty and is reported as not found.
            if (!String.IsNullOrEmpty(latestInstallPath))
            {
                return latestInstallPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Retrieve the path on disk to the registered executable for the appcode
        /// The optional parameter allows for "installation instances", which is
        /// primarily Clickonce related.
        /// </summary>
        /// <param name="appGuid">appcode</param>
        /// <param name="instanceName">A unique name for the instance, if desired.</param>
        /// <returns>the path of the executing application. Returns <code>String.Empty</code> if unable to locate the registered component.</returns>
        public static string GetRegisteredPath(string appGuid, string instanceName)
        {
            return GetRegisteredPath(new Guid(appGuid), instanceName);
        }

        /// <summary>
        /// Retrieve the path on disk to the registered executable for the appcode
        /// The optional parameter allows for "installation instances", which is
        /// primarily Clickonce related.
        /// </summary>
        /// <param name="appGuid">appcode</param>
        /// <param name="instanceName">A unique name for the instance, if desired.</param>
        /// <returns>the path of the executing application. Returns <code>String.Empty</code> if unable to locate the registered component.</returns>
        public static string GetRegisteredPath(Guid appGuid, string instanceName)
        {
            //clean up old orphan registrations before checking the registry 
            //for the correct install location if we are already in the registry
            CleanUpOldInstances();

            string registrationKeyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());

            RegistryKey registrationKey = null;
            try
            {
                // Only HKCU is consulted for a named instance.
                registrationKey = Registry.CurrentUser.OpenSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadSubTree);
                if (registrationKey != null)
                {
                    RegistryKey instanceSubKey = null;
                    try
                    {
                        instanceSubKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadSubTree);
                        if (instanceSubKey != null)
                        {
                            // Empty when the instance key exists without an InstallPath value.
                            return (string)instanceSubKey.GetValue("InstallPath", string.Empty);
                        }
                    }
                    finally
                    {
                        if (instanceSubKey != null)
                        {
                            instanceSubKey.Close();
                        }
                    }
                }
            }
            finally
            {
                if (registrationKey != null)
                {
                    registrationKey.Close();
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets all the instances associated with the given appGuid
        /// </summary>
        /// <param name="appGuid">The app GUID.</param>
        /// <returns>The instance names.</returns>
        public static IEnumerable<string> GetInstanceNames(string appGuid)
        {
            return GetInstanceNames(new Guid(appGuid));
        }

        /// <summary>
        /// Gets all the instances associated with the given appGuid
        /// </summary>
        /// <param name="appGuid">The app GUID.</param>
        /// <returns>The instance names.</returns>
        public static IEnumerable<string> GetInstanceNames(Guid appGuid)
        {
            string registrationKeyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());

            RegistryKey registrationKey = null;
            try
            {
                // Being an iterator, nothing runs until enumeration starts. The key is closed when
                // the loop finishes or the enumerator is disposed, so callers should enumerate
                // fully or dispose it.
                registrationKey = Registry.CurrentUser.OpenSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadSubTree);
                if (registrationKey != null)
                {
                    foreach (string subKeyName in registrationKey.GetSubKeyNames())
                    {
                        yield return subKeyName;
                    }
                }
            }
            finally
            {
                if (registrationKey != null)
                {
                    registrationKey.Close();
                }
            }
        }

        /// <summary>
        /// Register instance
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="appGuid">The app GUID.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="appPath">The app path.</param>
        private static void RegisterInstance(RegistryRoot root, Guid appGuid, string instanceName, string appPath)
        {
            RegistryKey registryRoot = null;
            // Any root other than the two listed leaves registryRoot null.
            switch(root)
            {
                case RegistryRoot.HKCU:
                    registryRoot = Microsoft.Win32.Registry.CurrentUser;
                    break;

                case RegistryRoot.HKLM:
                    registryRoot = Microsoft.Win32.Registry.LocalMachine;
                    break;

            }

            string registrationKeyPath = string.Format(@"SOFTWARE\Meldanix\Registration\{0}", appGuid.ToString());

            RegistryKey registrationKey = null;
            try
            {
                // Open first and create only when missing, so an existing key and its other values
                // are kept.
                registrationKey = registryRoot.OpenSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (registrationKey == null)
                {
                    registrationKey = registryRoot.CreateSubKey(registrationKeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                RegistryKey instanceSubKey = null;
                try
                {
                    instanceSubKey = registrationKey.OpenSubKey(instanceName, RegistryKeyPermissionCheck.ReadWriteSubTree);

                    if (instanceSubKey == null)
                    {
                        instanceSubKey = registrationKey.CreateSubKey(instanceName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    // Re-registering the same instance overwrites its path and date.
                    instanceSubKey.SetValue(@"InstallPath", appPath);
                    
                    // we store this in universal time as we had issues with daylight savings time hours causing incorrect times to be written in the registry
                    // which would cause the app to not register correctly
                    instanceSubKey.SetValue(@"RegisterDate", DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                }
                finally
                {
                    if (instanceSubKey != null)
                    {
                        instanceSubKey.Close();
                    }
                }
            }
            finally
            {
                if (registrationKey != null)
                {
                    registrationKey.Close();
                }
            }
        }
                
        /// <summary>
        /// Cleans up old instances of a registry key if the value for InstallPath, if specified, no long exists.
        /// </summary>
        private static void CleanUpOldInstances()
        {
            try
            {
                // HKCU failures are logged.
                CleanUpOldInstances(Microsoft.Win32.Registry.CurrentUser);
            }
            catch(Exception ex)
            {
                DiagnosticsLogger.WriteError(ex);
            }

            try
            {
                // HKLM needs write access, which ordinary users usually lack, so failures here are
                // swallowed without logging.
                CleanUpOldInstances(Microsoft.Win32.Registry.LocalMachine);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cleans up old instances of a registry key in the given registry root if the value for
        /// InstallPath, if specified, no long exists.
        /// </summary>
        /// <param name="registryRoot">Registry root to update.</param>
        private static void CleanUpOldInstances(RegistryKey registryRoot)
        {
            // The tree is Registration\<app guid>\<instance>, and both levels are pruned below.
            using (RegistryKey registrationKey = registryRoot.OpenSubKey(@"SOFTWARE\Meldanix\Registration", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (registrationKey == null)
                {
                    return;
                }

                foreach (string innerSubkeyName in registrationKey.GetSubKeyNames())
                {
                    using (RegistryKey innerSubKey = registrationKey.OpenSubKey(innerSubkeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                    {
                        if (innerSubKey == null)
                        {
                            return;
                        }

                        foreach (string deepInnerSubkeyName in innerSubKey.GetSubKeyNames())
                        {
                            using (RegistryKey deepInnerSubKey = innerSubKey.OpenSubKey(deepInnerSubkeyName, RegistryKeyPermissionCheck.ReadSubTree))
                            {
                                if (deepInnerSubKey != null)
                                {
                                    var installPath = deepInnerSubKey.GetValue("InstallPath");
                                    // Only entries with a non-blank InstallPath whose file is
                                    // missing are removed; File.Exists also returns false for
                                    // directories and paths the user cannot access.
                                    if (installPath != null &&
                                        !String.IsNullOrWhiteSpace(installPath.ToString()) &&
                                        !File.Exists(installPath.ToString()))
                                    {
                                        // The handle is closed before deleting the key; the later
                                        // Dispose from using is harmless after Close.
                                        deepInnerSubKey.Close();
                                        // DeleteSubKey throws if the instance key has child keys
                                        // of its own.
                                        innerSubKey.DeleteSubKey(deepInnerSubkeyName);
                                    }
                                }
                            }
                        }

                        // A guid key left with no instances is removed, including one that was
                        // already empty.
                        if (innerSubKey.SubKeyCount == 0)
                        {
                            innerSubKey.Close();
                            registrationKey.DeleteSubKey(innerSubkeyName);
                        }
                    }
                }
            }
        }
    }
}
