using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Static helpers that write, check and remove Run-key startup entries and build the launch
    /// files those entries point at. Most ClickOnce paths throw NotSupportedException outside a
    /// network-deployed process.
    /// </summary>
    public static class WindowsStartupHelper
    {

        /// <summary>
        /// Value name under the HKCU Run key that the ClickOnce paths read when deciding which
        /// instance owns startup.
        /// </summary>
        public const string UnityClient = @"Unity Client";

        #region /* Members */
        private const string WindowsStartupRegistryPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Only read when checking HKLM on a 64-bit OS. Deletion in HKLM always targets the plain
        /// Run path.
        /// </summary>
        private const string WindowsStartupWOW64RegistryPath = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
        #endregion /* Members */

        #region /* HKLM startup entries */

        /// <summary>
        /// Builds the HKLM entry description without touching the registry. Callers must call
        /// Create, which needs write access to HKLM.
        /// </summary>
        private static RegistryEntry CreateStartupEntry_in_HKLM(string name, string commandLine)
        {
            RegistryEntry regEntry = new RegistryEntry();
            regEntry.Root = Microsoft.Win32.RegistryHive.LocalMachine;
            regEntry.Path = WindowsStartupRegistryPath;
            regEntry.Values = new RegistryValue[] 
            {	
                new RegistryValue()
                {
                    Label = name, 
                    Kind = Microsoft.Win32.RegistryValueKind.String, 
                    Value = commandLine 
                } 
            };
            return regEntry;
        }

        #endregion /* HKLM startup entries */

        #region /* HKCU startup entries */

        /// <summary>
        /// Builds the HKCU entry description only. Callers decide whether to call Create or test
        /// AllValuesExist first.
        /// </summary>
        private static RegistryEntry CreateStartupEntry(string name, string commandLine)
        {
            RegistryEntry regEntry = new RegistryEntry();
            regEntry.Root = Microsoft.Win32.RegistryHive.CurrentUser;
            regEntry.Path = WindowsStartupRegistryPath;
            regEntry.Values = new RegistryValue[] 
            {	
                new RegistryValue()
                {
                    Label = name, 
                    Kind = Microsoft.Win32.RegistryValueKind.String, 
                    Value = commandLine 
                } 
            };
            return regEntry;
        }

        /// <summary>
        /// Registers the current executable to run on startup in HKCU.  Overwrites any registry entry that already exists, 
        /// even if a different executable is already registered under the given name.
        /// </summary>
        /// <param name="name">The name for the startup entry in HKCU</param>
        /// <param name="args">The arguments to pass to the executable at startup (e.g. --someArg)</param>
        public static void RegisterCurrentExecutable(string name, params string[] args)
        {
            string commandLine = GetCurrentExecutableCommandLineWithGivenArgs(args);
            CreateStartupEntry(name, commandLine).Create();
        }

        /// <summary>
        /// Registers the current executable to run on startup in HKCU.  Overwrites any registry entry that already exists, 
        /// even if a different executable is already registered under the given name.
        /// 
        /// MUST be deployed via ClickOnce as it assumes that the executable should actually be running from a ClickOnce .exe file.
        /// 
        /// This method requires full latent trust to use.
        /// </summary>
        /// <param name="name">The name for the startup entry in HKCU</param>
        /// <param name="args">The arguments to pass to the executable at startup (e.g. --someArg)</param>
        public static void RegisterCurrentExecutableForClickOnce(string name, params string[] args)
        {
            // Unlike the forced variant, this keeps an existing valid registration for another
            // deployment instance instead of replacing it.
            string commandLine = GetDeployedExecutableCommandLineWithGivenArgsForClickOnce(args);
            CreateStartupEntry(name, commandLine).Create();
        }

        /// <summary>
        /// Registers the current executable to run on startup in HKCU.  Overwrites any registry entry that already exists, 
        /// even if a different executable is already registered under the given name.
        /// 
        /// MUST be deployed via ClickOnce as it assumes that the executable should actually be running from a ClickOnce .exe file.
        /// For situations where there is reason to ignore the currently registered startup instance like when a node is reimaged and the only thing
        /// that should override the running instance is a different installed version, issue this call to force the registered version regardless of current state.
        /// 
        /// This method requires full latent trust to use.
        /// </summary>
        /// <param name="name">The name for the startup entry in HKCU</param>
        /// <param name="args">The arguments to pass to the executable at startup (e.g. --someArg)</param>
        public static void ForceRegisterCurrentExecutableForClickOnce(string name, params string[] args)
        {
            // Always writes the launch file for the current instance and points the entry at it,
            // ignoring any other instance already registered.
            string commandLine = GetCurrentExecutableCommandLineForClickOnce(args);
            CreateStartupEntry(name, commandLine).Create();
        }

        /// <summary>
        /// Registers the current executable to run on startup in HKLM.  Will overwrite an existing registry entry for the given name,
        /// even if a different commandline was already registered under that name.
        /// </summary>
        /// <param name="name">The name for the startup entry in HKLM</param>
        /// <param name="args">The arguments to pass to the executable at startup (e.g. --someArg)</param>
        public static void RegisterCurrentExecutable_in_HKLM(string name, params string[] args)
        {
            string commandLine = GetCurrentExecutableCommandLineWithGivenArgs(args);
            CreateStartupEntry_in_HKLM(name, commandLine).Create();
        }
        #endregion /* HKCU startup entries */

        /// <summary>
        /// Registers the current executable to run on startup in HKCU.  Does nothing if app
        /// is already registered under the given name.
        /// </summary>
        /// <param name="name">The name for the startup entry in HKCU</param>
        /// <param name="args">The arguments to pass to the executable at startup (e.g. --someArg)</param>
        public static void RegisterCurrentExecutableIfNotPresent(string name, params string[] args)
        {
            string commandLine = GetCurrentExecutableCommandLineWithGivenArgs(args);
            // The entry carries the full command line, so AllValuesExist is false whenever the
            // stored command line differs. That includes a different executable or different
            // arguments, and in that case the value is overwritten.
            RegistryEntry regEntry = CreateStartupEntry(name, commandLine);
            if (!regEntry.AllValuesExist)
            {
                regEntry.Create();
            }
        }

        /// <summary>
        /// Returns a string that contains the Windows registry control location of a ClickOnce deployment.  Returns a string
        /// even if the value does not exist in the registry.
        /// </summary>
        /// <returns>A string that contains the Windows registry control location of a ClickOnce deployment</returns>
        public static string GetClickOnceDeploymentPath(string name)
        {
            //Get the deployment data.  NOTE: This will only work on ClickOnce applications or applications that have the 
            //required table entries in the registry (and deployment files).  This is due to the FullName substitution for
            //the ClickOnce information being replace during the ClickOnce deployment.
            string appRef_ms_dir = GetFolderPathForDeployedApprefMsFiles();
            string instanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
            string appRef_ms_fileName = string.Format("Meldanix Unity [{0}].appref-ms", instanceName);
            // On OS version 6.0 the startup entry points at a .url shortcut instead of the
            // .appref-ms file. This keeps the returned path consistent with what the register
            // methods write.
            if (IsRunningOnVista())
            {
                appRef_ms_fileName = string.Format("Meldanix Unity [{0}].url", instanceName);
            }

            return System.IO.Path.Combine(appRef_ms_dir, appRef_ms_fileName);
        }

        /// <summary>
        /// Unregisters the current executable from being a startup item.  Does nothing if the app was not already
        /// registered with the startup registry entry.
        /// </summary>
        /// <param name="name">The name of the startup entry in HKCU</param>
        public static void UnregisterCurrentExecutableIfPresent(string name)
        {
            try
            {
                bool deleteEntry = false;
                // ClickOnce entries are matched by the bracketed instance name in the launch file
                // path, not by executable path. A different installed instance's entry is
                // therefore left alone.
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    string currentDeploymentInstanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
                    // Stays empty when no entry exists, so the comparison below is false unless
                    // the current instance name is also empty.
                    string runRegistryEntryDeploymentInstanceName = string.Empty;
                    string runRegistryCommandLine = GetRunRegistryCommandLine(name);
                    if (runRegistryCommandLine != null)
                    {
                        runRegistryEntryDeploymentInstanceName = ParseDeploymentInstanceName(runRegistryCommandLine);
                    }

                    deleteEntry = string.Equals(currentDeploymentInstanceName, runRegistryEntryDeploymentInstanceName);
                }
                else
                {
                    string runningExecutablePath = string.Empty;
                    string runRegistryExecutablePath = string.Empty;
                    string currentExecutableCommandLine = GetCurrentExecutableCommandLineWithGivenArgs();
                    string runRegistryCommandLine = GetRunRegistryCommandLine(name);

                    // Only the first token, the executable path, is compared, so argument
                    // differences do not stop the deletion.
                    string[] currentExecutableParsedCommandLines = Meldanix.Common.CommandLineParser.Parse(currentExecutableCommandLine, false);
                    string[] runRegistryParsedCommandLines = Meldanix.Common.CommandLineParser.Parse(runRegistryCommandLine, false);

                    if (currentExecutableParsedCommandLines.Length > 0)
                    {
                        runningExecutablePath = currentExecutableParsedCommandLines[0];
                    }

                    if (runRegistryParsedCommandLines.Length > 0)
                    {
                        runRegistryExecutablePath = runRegistryParsedCommandLines[0];
                    }

                    // The comparison is ordinal and case-sensitive, so a differently cased path in
                    // the registry is not removed.
                    deleteEntry = string.Equals(runningExecutablePath, runRegistryExecutablePath);
                }

                if (deleteEntry)
                {
                    // Always deletes from HKCU, matching the hive read by
                    // GetRunRegistryCommandLine.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(WindowsStartupRegistryPath, true))
                    {
                        if (key != null)
                        {
                            key.DeleteValue(name);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // All failures, including a missing registry value or an inaccessible key, are
                // logged and swallowed so callers never see an exception.
                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage(exception.Message);
            }
        }

        /// <summary>
        /// Unregisters the app from the given HKLM commandline.  This does nothing if the app was not registered
        /// in the given Run registry key.
        /// </summary>
        /// <param name="name">The name of the startup entry in HKLM</param>
        /// <param name="commandLine">The commandline to run at startup (e.g. MyApp.exe --someArg)</param>
        private static void RemoveFromHKLMIfPresent(string name, string commandLine)
        {
            string registeredHKLMString = string.Empty;
            if (Environment.Is64BitOperatingSystem)
            {
                registeredHKLMString = GetRegistered_in_HKLM(name, WindowsStartupWOW64RegistryPath);
            }
            else
            {
                registeredHKLMString = GetRegistered_in_HKLM(name, WindowsStartupRegistryPath);
            }

            // GetRegistered_in_HKLM returns only the first token, so this case-insensitive match
            // succeeds only when commandLine is a bare executable path. For example,
            // "\"C:\\a.exe\" -x" never equals "C:\\a.exe".
            if (string.Compare(commandLine, registeredHKLMString, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(WindowsStartupRegistryPath, true))
                {
                    if (key != null)
                    {
                        key.DeleteValue(name);
                    }
                }
            }
        }

        /// <summary>
        /// Registers HKLM values with the given commandline if they are not already set.
        /// </summary>
        public static void RegisterCurrentExecutableIfNotPresent_in_HKLM(string name, params string[] args)
        {
            string commandLine = GetCurrentExecutableCommandLineWithGivenArgs(args);
            RegistryEntry regEntry = CreateStartupEntry_in_HKLM(name, commandLine);
            if (!regEntry.AllValuesExist)
            {
                regEntry.Create();
            }
        }

        /// <summary>
        /// Gets a commandline string that is pointing at the current running appName.  This commandline is NOT
        /// ClickOnce aware.  If the app is ever deployed through ClickOnce, the exe that is running will be overwritten 
        /// and this commandline will no longer launch the app.
        /// </summary>
        private static string GetCurrentExecutableCommandLineWithGivenArgs(params string[] args)
        {
            // The path is always quoted, and a trailing space remains when args is empty. For
            // example, no args gives "\"C:\\App\\x.exe\" ", which differs from a value stored
            // without the space.
            return string.Format("\"{0}\" {1}", System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName, string.Join(" ", args));
        }

        /// <summary>
        /// Returns a string containing the current executable and its arguments.  Will throw an exception if the 
        /// application is not currently running through a ClickOnce installation.
        /// </summary>
        private static string GetCurrentExecutableCommandLineForClickOnce(params string[] args)
        {
            if (!System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                throw new NotSupportedException("Cannot generate a ClickOnce commandline outside of a ClickOnce application.");

            // The .appref-ms file is rewritten on every call, even when the .url shortcut is what
            // gets registered.
            string appRef_ms_file = CreateCurrentDeploymentAppRefMSLaunchFile();
            if (IsRunningOnVista())
            {
                string IE_URL_Shortcut = CreateIE_URL_Shortcut(appRef_ms_file);
                return string.Format("\"{0}\" {1}", IE_URL_Shortcut, string.Join(" ", args));
            }
            else
            {
                return string.Format("\"{0}\" {1}", appRef_ms_file, string.Join(" ", args));
            }
        }

        private static string CreateIE_URL_Shortcut(string appref_ms_filePath)
        {
            //Get the deployment data.  NOTE: This will only work on ClickOnce applications or applications that have the 
            //required table entries in the registry (and deployment files).  This is due to the FullName substitution for
            //the ClickOnce information being replace during the ClickOnce deployment.
            string appRef_ms_dir = GetFolderPathForDeployedApprefMsFiles();
            string instanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
            string appRef_ms_fileName = string.Format("Meldanix Unity [{0}].url", instanceName);

            string url_path = System.IO.Path.Combine(appRef_ms_dir, appRef_ms_fileName);

            // Overwrites any existing shortcut. The URL line holds the local .appref-ms path, so
            // the shortcut opens that file.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(url_path))
            {
                sw.WriteLine("[InternetShortcut]");
                sw.WriteLine("URL=" + appref_ms_filePath);
                sw.Flush();
            }

            return url_path;
        }

        private static string GetDeployedExecutableCommandLineWithGivenArgsForClickOnce(params string[] args)
        {
            if (!System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                throw new NotSupportedException("Cannot generate a ClickOnce commandline outside of a ClickOnce application.");

            string runningInstanceName = string.Empty;
            // Always inspects the "Unity Client" value, regardless of the name the caller later
            // registers under.
            string runCommandLine = GetRunRegistryCommandLine(UnityClient);
            if (runCommandLine != null)
            {

                // An entry whose quoted target no longer exists on disk counts as absent, so the
                // current instance takes over startup.
                if (CommandLinePointsToAValidDeployedInstance(runCommandLine))
                {
                    runningInstanceName = ParseDeploymentInstanceName(runCommandLine);
                }
                else
                {
                    runCommandLine = null; //found an entry but it was invalid
                }
            }

            //Get the deployment data.  NOTE: This will only work on ClickOnce applications or applications that have the 
            //required table entries in the registry (and deployment files).  This is due to the FullName substitution for
            //the ClickOnce information being replace during the ClickOnce deployment.
            string currentInstanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
            string appRef_ms_file = CreateCurrentDeploymentAppRefMSLaunchFile();

            // The command line is rebuilt only when nothing valid is registered or the registered
            // instance is this one. Otherwise the other instance's command line is returned
            // unchanged, so re-registering keeps it.
            if (runCommandLine == null || currentInstanceName.Equals(runningInstanceName))
            {
                if (IsRunningOnVista())
                {
                    string IE_URL_Shortcut = CreateIE_URL_Shortcut(appRef_ms_file);

                    return string.Format("\"{0}\" {1}", IE_URL_Shortcut, string.Join(" ", args));
                }
                else
                {
                    return string.Format("\"{0}\" {1}", appRef_ms_file, string.Join(" ", args));
                }
            }
            else
            {
                return runCommandLine;
            }
        }

        internal static bool CommandLinePointsToAValidDeployedInstance(string runCommandLine)
        {
            if (runCommandLine != null)
            {
                // Relies on the target being the first quoted segment. An unquoted path yields a
                // single token and the method returns false.
                string[] tokens = runCommandLine.Split('"');
                //E.g.:
                //   [0] = "";   From split calls
                //   [1] = "delimited.exe";
                //   [2] = " --silent";
                if (tokens.Length > 1)
                {
                    string path = tokens[1];

                    if (IsFilePathAValidOnBaseFile(path))
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(path);
                        return fi.Exists;
                    }
                }
            }
            return false;
        }

        internal static bool IsFilePathAValidOnBaseFile(string filePath)
        {
            // This is a substring test, so "a.exe.bak" passes. Existence is checked separately by
            // the caller.
            return (filePath.Contains(".appref-ms") || filePath.Contains(".exe") || filePath.Contains(".url"));
        }
        public static bool IsRunningOnVista()
        {
            Version currentOS = Environment.OSVersion.Version;

            // Matches OS version 6.0 only. Later versions such as 6.1 or 10.0 return false.
            return currentOS.Major == 6 && currentOS.Minor == 0;
        }
        public static string GetCurrentDeploymentInstanceAppRefMsLaunchFile()
        {
            string instanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
            string appRef_ms_fileName = string.Format("Meldanix Unity [{0}].appref-ms", instanceName);
            return System.IO.Path.Combine(GetFolderPathForDeployedApprefMsFiles(), appRef_ms_fileName);
        }
        private static string CreateCurrentDeploymentAppRefMSLaunchFile()
        {
            //Get the deployment data.  NOTE: This will only work on ClickOnce applications or applications that have the 
            //required table entries in the registry (and deployment files).  This is due to the FullName substitution for
            //the ClickOnce information being replace during the ClickOnce deployment.
            string instanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
            string appRef_ms_fileName = string.Format("Meldanix Unity [{0}].appref-ms", instanceName);
            string appRef_ms_dir = GetFolderPathForDeployedApprefMsFiles();
            // Spaces are escaped so the update URL stays a single token inside the launch file.
            string appUpdateLocation = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.UpdateLocation.ToString().Replace(" ", @"%20");
            System.Security.Policy.ApplicationSecurityInfo asi = new System.Security.Policy.ApplicationSecurityInfo(AppDomain.CurrentDomain.ActivationContext);

            string name = GetDeploymentName(asi);
            string publicKeyToken = GetPublicKeyToken(asi);

            System.Text.StringBuilder contents = new System.Text.StringBuilder();
            // Writes the form "<update location>#<name>, Culture=neutral, PublicKeyToken=<hex>,
            // processorArchitecture=<arch>". Opening the file then starts the deployment
            // identified by that string.
            contents.Append(appUpdateLocation);
            contents.Append("#");
            contents.Append(name);
            contents.Append(", " + "Culture=neutral, ");
            contents.Append("PublicKeyToken=");
            contents.Append(publicKeyToken);
            contents.Append(", ");
            contents.Append("processorArchitecture=");
            contents.Append(asi.DeploymentId.ProcessorArchitecture);

            //The path is set to the folder of the currently running executable instead of the application directory.
            string appRef_ms_filePath = System.IO.Path.Combine(appRef_ms_dir, appRef_ms_fileName);
            // Writes UTF-8 with a byte order mark and overwrites the previous file for this
            // instance.
            System.IO.File.WriteAllText(appRef_ms_filePath, contents.ToString(), System.Text.Encoding.UTF8);
            return appRef_ms_filePath;
        }

        /// <summary>
        /// Parses the PublicKeyToken of the given ApplicationSecurityInfo as a string.
        /// </summary>
        private static string GetPublicKeyToken(System.Security.Policy.ApplicationSecurityInfo info)
        {
            byte[] publicKeyTokenBytes = info.ApplicationId.PublicKeyToken;
            System.Text.StringBuilder token = new System.Text.StringBuilder();
            foreach (byte b in publicKeyTokenBytes)
            {
                // Two lowercase hex digits per byte. For example, bytes {0x0A, 0xFF} become
                // "0aff".
                token.Append(string.Format("{0:x2}", b));
            }
            return token.ToString();
        }

        private static string GetDeploymentName(System.Security.Policy.ApplicationSecurityInfo info)
        {
            return info.DeploymentId.Name;
        }

        public static string ParseDeploymentInstanceName(string runRegistryCommandLine)
        {
            int start = runRegistryCommandLine.IndexOf("[");
            // When "[" is missing, start is -1 and the search begins at index 0, so a lone "]"
            // still leaves start at -1 and takes the fallback branch.
            int end = runRegistryCommandLine.IndexOf("]", start + 1);

            if (start == -1 || end == -1)
            {
                // A plain .exe entry maps to the current instance only when it contains that
                // instance's registered path. Every other unbracketed entry yields an empty name.
                if (runRegistryCommandLine.Contains(".exe"))
                {
                    string currentInstanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
                    string currentInstanceAppRef = Meldanix.Deployment.Client.Registration.RegistrationService.GetRegisteredPath("D271589A-6A84-4af0-B55E-986606229270", currentInstanceName);

                    if (runRegistryCommandLine.Contains(currentInstanceAppRef))
                    {
                        return currentInstanceName;
                    }
                }

                return string.Empty;
            }

            // Takes the text between the first "[" and the next "]", trimmed. For example,
            // "...Unity [ Prod ].url" gives "Prod".
            return runRegistryCommandLine.Substring(start + 1, end - start - 1).Trim();
        }

        private static string GetFolderPathForDeployedApprefMsFiles()
        {
            //The path is set to the folder of the currently running executable instead of the application directory.
            System.IO.FileInfo fi = new System.IO.FileInfo(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            return fi.DirectoryName;
        }

        /// <summary>
        /// Determines if the app is currently registered to run on startup in HKCU.  The executable may not match
        /// the current running executable.
        /// </summary>
        /// <param name="name">The name of the startup entry in HKCU</param>
        /// <returns>True if the app is registered, false otherwise.</returns>
        public static bool IsRegistered(string name)
        {
            // The empty command line is never written here. The entry is used only for its Exists
            // and IsValid checks.
            RegistryEntry regEntry = CreateStartupEntry(name, string.Empty);
            return regEntry.Exists && regEntry.IsValid;
        }

        /// <summary>
        /// Determines if the current executable in the path is registered to execute on windows statup in HKLM.
        /// </summary>
        public static bool IsCurrentExecutableRegistered_in_HKLM(string name, params string[] args)
        {
            string commandLine = string.Empty;
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                // When network-deployed, building the command line also rewrites this instance's
                // launch files as a side effect.
                commandLine = GetDeployedExecutableCommandLineWithGivenArgsForClickOnce(args);
            }
            else
            {
                commandLine = GetCurrentExecutableCommandLineWithGivenArgs(args);
            }

            if (CreateStartupEntry_in_HKLM(name, commandLine).AllValuesExist)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the value that is currently registered for the given app name in the users HKCU Run startup key.
        /// Only the first commandline token is returned.  Returns null if no registration exists.
        /// </summary>
        public static string GetRegistered(string name)
        {
            using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(
                Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default))
            {
                using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(WindowsStartupRegistryPath))
                {
                    if (key == null) return null;

                    string commandline = key.GetValue(name) as string;
                    if (!string.IsNullOrEmpty(commandline))
                    {
                        if (commandline.Contains(".appref-ms") || commandline.Contains(".url"))
                            //in the ClickOnce case just return the simple executable
                            return commandline;
                        else
                            return Meldanix.Common.CommandLineParser.Parse(commandline, false)[0];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the value that is currently registered for the given app name in the users HKCU Run startup key.
        /// Returns null if no registration exists.
        /// </summary>
        public static string GetRunRegistryCommandLine(string name)
        {
            using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(
                Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default))
            {
                using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(WindowsStartupRegistryPath))
                {
                    if (key == null) return null;

                    string commandline = key.GetValue(name) as string;
                    if (!string.IsNullOrEmpty(commandline))
                    {
                        return commandline;
                    }
                }
            }

            return null;
        }

        public static string[] GetCommandLineArgsFromRegistry()
        {
            List<string> commandLineArgs = new List<string>();
            string currentInstanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();

            using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(
                Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default))
            {
                using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(WindowsStartupRegistryPath))
                {
                    if (key != null)
                    {
                        string commandline = key.GetValue(UnityClient) as string;

                        if (!string.IsNullOrEmpty(commandline))
                        {
                            string instanceName = ParseDeploymentInstanceName(commandline);

                            if (string.Equals(currentInstanceName, instanceName))
                            {
                                // Only .url-based entries yield arguments. Entries pointing at
                                // .appref-ms or .exe return an empty array.
                                int urlStart = commandline.LastIndexOf(".url");
                                if (urlStart != -1)
                                {
                                    string commandlineArgs = commandline.Substring(urlStart);

                                    string[] tokens = commandlineArgs.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                                    for (int tokenIndex = 0; tokenIndex < tokens.Length; tokenIndex++)
                                    {
                                        //Only add command line arg tokens, not paramters
                                        if (tokens[tokenIndex].StartsWith("-"))
                                        {
                                            commandLineArgs.Add(tokens[tokenIndex]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return commandLineArgs.ToArray();
        }

        /// <summary>
        /// Gets a commandline value registered in HKLM for the given appname.  Only the first commandline
        /// token is returned.  Returns null if no registration exists.
        /// </summary>
        /// <param name="name">The app name to search for in HKLM</param>
        /// <param name="startUpRegistryPath">The machine independant registry path that represents machine startup in the registry</param>
        public static string GetRegistered_in_HKLM(string name, string startUpRegistryPath = WindowsStartupRegistryPath)
        {
            using (Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(
                Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Default))
            {
                using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(startUpRegistryPath))
                {
                    if (key == null) return null;

                    string commandline = key.GetValue(name) as string;
                    if (!string.IsNullOrEmpty(commandline))
                        return Meldanix.Common.CommandLineParser.Parse(commandline, false)[0];
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether an application update should be applied.
        /// Returns true only if there is a new deployment of an application with the given instance name.
        /// </summary>
        /// <param name="instanceName">The name of the registered click-once instance of the application to be updated.</param>
        /// <returns>True if it should update, false otherwise.</returns>
        public static bool ShouldApplyUpdate(string instanceName, string version)
        {
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                string currentInstanceName = Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
                System.Deployment.Application.ApplicationDeployment client = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
                // Throws NullReferenceException when version is null. Any string different from
                // the running version counts as an update, including an older one.
                return currentInstanceName.Equals(instanceName) && !version.Equals(client.CurrentVersion.ToString());
            }

            return false;
        }

        public static string GetCurrentDeploymentInstanceName()
        {
            return Meldanix.Deployment.Client.Registration.RegistrationService.GetCurrentDeploymentInstanceName();
        }

    }
}
