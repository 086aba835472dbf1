/*
 * Registers the .upop extension for the current user by building RegistryEntry descriptions for
 * the HandlerRegistration base. It also reads back which executable is set to open such files. The
 * single instance is created lazily. InstantiateRegistryEntries fills RegistryEntries for
 * Software\Classes and, when a Wow6432Node key exists under the current user, for its Classes too.
 * After the base TryRegisterCore succeeds, the shell is told that file associations changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using Meldanix.Common;
using Microsoft.Win32;

namespace Meldanix.Canvas.Automation
{
    public class UpopHandlerRegistration : HandlerRegistration
    {
        private static UpopHandlerRegistration _registrationInstance;
        /// <summary>
        /// Created on first access; the private constructor keeps other code from making further
        /// instances.
        /// </summary>
        public static UpopHandlerRegistration Instance
        {
            get
            {
                if (_registrationInstance == null)
                {
                    _registrationInstance = new UpopHandlerRegistration();
                }
                return _registrationInstance;
            }
        }

        private UpopHandlerRegistration()
        {
        }

        /// <summary>
        /// Reads the default value of the upopfile open command and returns element 0 of
        /// CommandLineParser.Parse on it, the first token of the command line. Returns string.Empty
        /// when the command key is missing and null when its default value is empty or not a
        /// string.
        /// </summary>
        public override string GetRegisteredExecutable()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            {
                using (RegistryKey openWithKey = baseKey.OpenSubKey("Software\\Classes\\upopfile\\shell\\open\\command"))
                {
                    if (openWithKey == null) { return string.Empty; }
                    string value = openWithKey.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        return CommandLineParser.Parse(value, false)[0];
                    }
                }
            }
            return null;
        }

        protected override void InstantiateRegistryEntries()
        {
            // Builds the same six entries under whichever Classes root is passed, so both trees
            // receive identical registrations.
            var makeKeys = new Func<String, RegistryEntry[]>((path) =>
            {
                return new RegistryEntry[]
                {
                    new RegistryEntry {
                        // Two entries share this path. The first sets the default value naming the
                        // upopfile ProgID and the second adds Content Type. Each Create writes
                        // only its own part, so creating both in turn leaves both on the key.
                        Path = $"{path}\\.upop",
                        Default = "upopfile",
                        DefaultKind = RegistryValueKind.String,
                        Root = RegistryHive.CurrentUser,
                        Values = null
                    },
                    new RegistryEntry {
                        Path = $"{path}\\.upop",
                        Root = RegistryHive.CurrentUser,
                        Values = new RegistryValue[]
                        {
                            new RegistryValue {
                                // Content Type on the extension key pairs with the MIME database
                                // entry below, which maps the same type back to .upop.
                                Kind = RegistryValueKind.String,
                                Label = "Content Type",
                                Value = "application/x-onbase-upop"
                            }
                        }
                    },
                    new RegistryEntry {
                        Path = $"{path}\\.upop\\PersistentHandler",
                        Default = "{098f2470-bae0-11cd-b579-08002b30bfeb}",
                        DefaultKind = RegistryValueKind.String,
                        Root = RegistryHive.CurrentUser,
                        Values = null
                    },
                    new RegistryEntry {
                        Path = $"{path}\\.upop\\OpenWithProgIds",
                        Root = RegistryHive.CurrentUser,
                        Values = new RegistryValue[]
                        {
                            new RegistryValue {
                                // An empty string value named after the ProgID under
                                // OpenWithProgIds lists upopfile as a handler that can open .upop
                                // files.
                                Kind = RegistryValueKind.String,
                                Label = "upopfile",
                                Value = string.Empty
                            }
                        }
                    },
                    new RegistryEntry {
                        Path = $"{path}\\upopfile\\shell\\open\\command",
                        Root = RegistryHive.CurrentUser,
                        DefaultKind = RegistryValueKind.String,
                        Default = $"\"{ExecutablePath}\" -upop \"%1\""
                    },
                    new RegistryEntry {
                        Path = $"{path}\\MIME\\Database\\Content Type\\application/x-onbase-upop",
                        Root = RegistryHive.CurrentUser,
                        Values = new RegistryValue[]
                        {
                            new RegistryValue {
                                // The Extension value lets a lookup by content type find the .upop
                                // extension.
                                Value = ".upop",
                                Label = "Extension",
                                Kind = RegistryValueKind.String

                            }
                        }
                    }
                };
            });

            // Software\Classes is always registered, while the Wow6432Node copy is added only when
            // that key already exists.
            List<RegistryEntry> re = new List<RegistryEntry>();
            re.AddRange(makeKeys("Software\\Classes"));
            // OpenSubKey returns null when the key is absent, so this check decides between six
            // and twelve entries.
            if (Registry.CurrentUser.OpenSubKey(@"Software\Wow6432Node") != null)
            {
                re.AddRange(makeKeys(@"Software\Wow6432Node\Classes"));
            }

            // RegistryEntries receives the complete array in a single assignment after both sets
            // are built.
            RegistryEntries = re.ToArray();
        }

        protected override bool TryRegisterCore(Func<bool> canRegister)
        {
            // The shell notification is sent only when the base registration reports success.
            bool result = base.TryRegisterCore(canRegister);
            if (result)
            {
                ShellOperations.NotifyOfFileRegistrationChange();
            }
            return result;
        }

        private static class ShellOperations
        {
            public static void NotifyOfFileRegistrationChange()
            {
                // Sends the notice only when the OS major version is 5 or lower; on later versions
                // the method does nothing.
                if (Environment.OSVersion.Version.Major <= 5)
                {
                    // SHCNE_ASSOCCHANGED with both item pointers zero tells the shell to refresh
                    // its file associations; SHCNF_IDLIST accompanies that event even though no
                    // item IDs are passed.
                    NativeMethods.SHChangeNotify(
                        NativeMethods.ShellNotifyEventID.SHCNE_ASSOCCHANGED,
                        NativeMethods.ShellNotifyFlags.SHCNF_IDLIST,
                        IntPtr.Zero,
                        IntPtr.Zero);
                }
            }

            private static class NativeMethods
            {
                [DllImport(
                    "shell32.dll",
                    CallingConvention = CallingConvention.Winapi,
                    CharSet = CharSet.Auto,
                    SetLastError = true)]
                public static extern void SHChangeNotify(
                    [In] ShellNotifyEventID wEventID,
                    [In] ShellNotifyFlags uFlags,
                    [In][Optional]IntPtr dwParam1,
                    [In][Optional]IntPtr dwParam2);

                /// <summary>
                /// Only the single event ID and flag that NotifyOfFileRegistrationChange sends are
                /// declared.
                /// </summary>
                public enum ShellNotifyEventID : uint
                {
                    SHCNE_ASSOCCHANGED = 0x08000000,
                }

                [Flags]
                public enum ShellNotifyFlags : uint
                {
                    SHCNF_IDLIST = 0x0000,
                }
            }
        }
    }
}
