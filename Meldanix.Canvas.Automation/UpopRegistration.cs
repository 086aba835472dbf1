using System;

using Meldanix.Common;

using Microsoft.Win32;

using System.Reflection;

using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Meldanix.Canvas.Automation
{
    //  Summary: Registration class app to register upop files. 
    public static class UpopRegistration
    {
        private static RegistryEntry[] registryentries;

        /// <summary>
        /// The entries are built once when the class is first touched, so the executable path is
        /// fixed at that moment unless an override is set later.
        /// </summary>
        static UpopRegistration()
        {
            InstantiateRegistryEntries();
        }

        private static void InstantiateRegistryEntries()
        {
            // Order matters only for creation: entries are written in sequence, and the open
            // command embeds the path as "exe" -upop "%1" so the shell substitutes the clicked
            // file.
            registryentries = new RegistryEntry[]
            {
                new RegistryEntry() { Path = @"Software\Classes\.upop", Default = "upopfile", DefaultKind = RegistryValueKind.String, Root = RegistryHive.CurrentUser, Values = null },
                new RegistryEntry()
                {
                    Path = @"Software\Classes\.upop",
                    Root = RegistryHive.CurrentUser,
                    Values = new RegistryValue[]
                    { 
                        new RegistryValue() { Kind = RegistryValueKind.String, Label = "Content Type", Value = "application/x-onbase-upop" }
                    }
                },
                new RegistryEntry() { Path = @"Software\Classes\.upop\PersistentHandler", Default = "{098f2470-bae0-11cd-b579-08002b30bfeb}", DefaultKind = RegistryValueKind.String, Root = RegistryHive.CurrentUser, Values = null },
                new RegistryEntry()
                {
                    Path = @"Software\Classes\.upop\OpenWithProgIds", Root = RegistryHive.CurrentUser,
                    Values = new RegistryValue[]
                    { 
                        new RegistryValue() { Kind = RegistryValueKind.String, Label = "upopfile", Value = string.Empty }
                    }
                },
                new RegistryEntry() { Path = @"Software\Classes\upopfile\shell\open\command", Root = RegistryHive.CurrentUser, DefaultKind = RegistryValueKind.String, Default = string.Format("\"{0}\" -upop \"%1\"", GetPathToThisExecutable()) },
                new RegistryEntry()
                {
                    Path = @"Software\Classes\MIME\Database\Content Type\application/x-onbase-upop",
                    Root = RegistryHive.CurrentUser,
                    Values = new RegistryValue[]
                    { 
                        new RegistryValue() { Value = ".upop", Label = "Extension", Kind = RegistryValueKind.String }
                    }
                },
            };
        }

        /// <summary>
        /// Returns true for an empty array; stops at the first invalid entry.
        /// </summary>
        private static bool ValidateRegistryEntries(RegistryEntry[] entries)
        {
            foreach (var entry in entries)
            {
                if(!entry.IsValid)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true for an empty array; stops at the first missing entry.
        /// </summary>
        private static bool CheckIfRegistryEntriesExist(RegistryEntry[] entries)
        {
            foreach (var entry in entries)
            {
                if(!entry.Exists)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsCorrectlyRegistered
        {
            get { return ValidateRegistryEntries(registryentries); }
        }

        private static bool IsAlreadyRegistered
        {
            get { return CheckIfRegistryEntriesExist(registryentries); }
        }

        private static void CreateRegistryEntries()
        {
            foreach (var entry in registryentries)
            {
                entry.Create();
            }
        }

        //  Summary: Get the Index of an arg, not case sensitive. 
        private static int GetIndexOfArg(string[] args, string arg)
        {
            // Returns 1 on any match and -1 when there is none; comparison ignores case using the
            // invariant culture.
            int index = 1;
            foreach (var a in args)
            {
                if (string.Compare(a, arg, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return index;
                }
            }

            return -1;
        }

        private static void Register()
        {
            CreateRegistryEntries();
        }

        //  Summary: Try to register upop. Will run if IsUpopAutoRegisterEnabled is true and if we are not already registered. 
        public static void TryRegisterUpop()
        {
            // Re-registers whenever any entry is not valid, which also repairs entries pointing at
            // another executable.
            TryRegisterCore(() => !IsCorrectlyRegistered);
        }

        //  Summary: Try to register if not already registered. Will run if IsUpopAutoRegisterEnabled is true.
        public static void TryRegisterUpopIfUnregistered()
        {
            // Registers only when some entry is missing entirely; existing entries with other
            // values are left alone.
            TryRegisterCore(() => !IsAlreadyRegistered);
        }

        /// <summary>
        /// Registration writes every entry and then notifies the shell; nothing is written when
        /// auto-register is off or the predicate returns false.
        /// </summary>
        private static void TryRegisterCore(Func<bool> canRegister)
        {
            if (!IsUpopAutoRegisterEnabled)
                return;

            if(canRegister())
            {
                Register();
                ShellOperations.NotifyOfFileRegistrationChange();
            }
        }

        #region Shell

        private static class ShellOperations
        {
            public static void NotifyOfFileRegistrationChange()
            {
                // The shell is only notified when the major OS version is 5 or lower; on later
                // versions this returns without calling SHChangeNotify.
                if (Environment.OSVersion.Version.Major > 5)
                    return;

                // With SHCNE_ASSOCCHANGED both item pointers must be zero, so no item list is
                // passed.
                NativeMethods.SHChangeNotify(
                        NativeMethods.ShellNotifyEventID.SHCNE_ASSOCCHANGED,
                        NativeMethods.ShellNotifyFlags.SHCNF_IDLIST,
                        IntPtr.Zero,	//	Just the file type association changed
                        IntPtr.Zero);
            }

            static class NativeMethods
            {
#pragma warning disable
                public enum ShellNotifyEventID : uint
                {
                    /// <summary>
                    /// One or more File Type Associations have been changed. dwItem1 and dwItem2 are not used and must be NULL. 
                    /// </summary>
                    SHCNE_ASSOCCHANGED = 0x08000000,
                }
#pragma warning restore

                [Flags]
                // Corresponds to SHCNF_flags
                public enum ShellNotifyFlags : uint
                {
                    // For SHChangeNotify's wEventId Flags, you must specify one of the SHCNF_TYPE set of flags to indicate the meaning of the second set of flags. When calling SHChangeNotify, use SHCNF_IDLIST, SHCNF_PATH, SHCNF_PRINTER, or SHCNF_DWORD only.
                    /// <summary>
                    /// dwItem1 and dwItem2 are interpreted as the addresses of fully qualified ITEMIDLIST structures.
                    /// </summary>
                    SHCNF_IDLIST = 0x0000,
                }

                [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
                public static extern void SHChangeNotify(
                    [In] ShellNotifyEventID wEventID,
                    [In] ShellNotifyFlags uFlags,
                    [In, Optional] IntPtr dwParam1,
                    [In, Optional] IntPtr dwParam2);
            }
        }

        #endregion

        //  Summary: Check the setting for if we are meant to auto-register 
        private static bool IsUpopAutoRegisterEnabled
        {
            // Always true, so both public entry points are gated only by their own predicates.
            get
            {
                // We are always enabled. This is OK because this code only kicks in when we are looking at .upop files
                return true;
            }
        }

        private static string GetPathToThisExecutable()
        {
            // Path lookup order: the override assembly, then the entry assembly, then the main
            // module of the current process, which covers hosts where GetEntryAssembly returns
            // null.
            if (_overrideEntryAssembly != null)
                return _overrideEntryAssembly.Location;

            Assembly entryAssembly = Assembly.GetEntryAssembly();

            if (entryAssembly != null)
                return entryAssembly.Location;

            Process currentProcess = Process.GetCurrentProcess();
            using (currentProcess)
            {
                return currentProcess.MainModule.FileName;
            }
        }
        static Assembly _overrideEntryAssembly;

        //  Summary: Override what is Assembly.GetEntryAssembly when the UpopRegistration uses it to get it's path. 
        public static void SetOverrideEntryAssembly(Assembly assembly)
        {
            // The override can be set only once; a second call throws so the registered path
            // cannot silently change mid-run.
            if (_overrideEntryAssembly != null)
            {
                throw new NotSupportedException("Override Entry Assembly already set.");
            }

            _overrideEntryAssembly = assembly;
            // The entry table must be rebuilt here because the open command string captured the
            // executable path when the static constructor ran.
            InstantiateRegistryEntries();
        }

        //  Summary: Get the path to exe that we are currently registered with. 
        //  Returns null if we don't know, or if we have paths we don't understand. 
        public static string GetRegisteredExecutable()
        {
            // Despite the variable name, this opens the current-user hive, the same root all the
            // registry entries are written under.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            using (hklm)
            {
                RegistryKey shellOpen = hklm.OpenSubKey(@"Software\Classes\upopfile\shell\open\command");
                using (shellOpen)
                {
                    // A missing command key returns an empty string, while a key present with no
                    // usable default value falls through and returns null, so callers can tell
                    // "not registered" from "unknown".
                    if (shellOpen == null)
                    {
                        // Not registered
                        return string.Empty;
                    }
                    string cmdline = shellOpen.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(cmdline))
                    {
                        // The first token of the stored command line is the quoted executable path
                        // written by the open command entry, as in "C:\App\app.exe" -upop "%1".
                        string[] cmds = Meldanix.Common.CommandLineParser.Parse(cmdline, false);
                        // cmds[0] will be the path

                        return cmds[0];
                    }
                }
            }

            // some other failure
            return null;
        }
    }
}
