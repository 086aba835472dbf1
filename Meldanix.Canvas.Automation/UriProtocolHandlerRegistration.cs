using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Microsoft.Win32;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// This is a registration class that allows us to map URI protocol scheme names to a handling application.
    /// </summary>
    public class UriProtocolHandlerRegistration : HandlerRegistration
    {
        /// <summary>
        /// The singleton is created on first access, without locking.
        /// </summary>
        private static UriProtocolHandlerRegistration _registrationInstance;
        public static UriProtocolHandlerRegistration Instance
        {
            get
            {
                if (_registrationInstance == null)
                {
                    _registrationInstance = new UriProtocolHandlerRegistration();
                }
                return _registrationInstance;
            }
        }

        /// <summary>
        /// This is the ProgID key name used for registration
        /// </summary>
        public static string URLProtocol { get; set; }

        /// <summary>
        /// We utilize a singleton for MP client default client handler registration
        /// </summary>
        private UriProtocolHandlerRegistration()
        {
            // This runs on the first Instance access. It overwrites any value assigned to the
            // static URLProtocol before then.
            URLProtocol = "onbase";
        }

        /// <summary>
        /// Used to retrieve the current ProgId.
        /// </summary>
        /// <returns>Path of ProgId executable</returns>
        public override string GetRegisteredExecutable()
        {
            // Unlike the .upop registration, a missing command key returns null here. An empty
            // value also returns null.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            {
                using (RegistryKey openWithKey = baseKey.OpenSubKey($"Software\\Classes\\{URLProtocol}\\shell\\open\\command"))
                {
                    if (openWithKey == null) { return null; }
                    string value = openWithKey.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The first token of the parsed command line is the executable path.
                        return CommandLineParser.Parse(value, false)[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// override (done automatically)
        /// </summary>
        protected override void InstantiateRegistryEntries()
        {
            var makeKeys = new Func<String, RegistryEntry[]>((path) =>
            {
                return new RegistryEntry[]
                {
                    new RegistryEntry {
                        // The empty "URL Protocol" value marks this key as a link scheme that the
                        // shell can launch.
                        Path = $"{path}\\{URLProtocol}",
                        Default = "URI Protocol Handler for OnBase",
                        DefaultKind = RegistryValueKind.String,
                        Root = RegistryHive.CurrentUser,
                        Values = new RegistryValue[]
                        {
                            new RegistryValue { Label = "URL Protocol", Value = string.Empty, Kind = RegistryValueKind.String },
                        }
                    },
                    new RegistryEntry {
                        Path = $"{path}\\{URLProtocol}\\DefaultIcon",
                        Default = ExecutablePath,
                        Root = RegistryHive.CurrentUser
                    },
                    new RegistryEntry {
                        Path = $"{path}\\{URLProtocol}\\shell\\open\\command",
                        Root = RegistryHive.CurrentUser,
                        DefaultKind = RegistryValueKind.String,
                        Default = $"\"{ExecutablePath}\" \"%1\""
                    }
                };
            });

            List<RegistryEntry> re = new List<RegistryEntry>();

            re.AddRange(makeKeys(@"Software\Classes"));
            // The entries are duplicated under Wow6432Node only when that key already exists for
            // the current user.
            if (Registry.CurrentUser.OpenSubKey(@"Software\Wow6432Node") != null)
            {
                re.AddRange(makeKeys(@"Software\Wow6432Node\Classes"));
            }

            RegistryEntries = re.ToArray();
        }


        /// <summary>
        /// This allows for Outlook+ onbase linking to work properly until Office 2016. If this is overriden
        /// office still prompts for hyperlink navigation permission. Specifically we look at all of the Office versions that have a major version
        /// of 12 and above. Versions prior to 2007 didn't let us turn off this warning. Its up to the caller to determine if access has
        /// been granted to modify this registry setting.
        /// </summary>
        public void SetOfficeHyperlinkWarning(bool isActive)
        {

            // This is the list of versions of office that support the HKKU/Software/Microsoft/Office/VERSION/COMMON/SECURITY/DisableHyperlinkWarning property
            var versions = new string[] {
                    "12.0","14.0","15.0"
                };
            // Only Office versions whose Common key already exists are changed. Security is
            // created below Common when it is missing.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            {
                if (baseKey != null)
                {
                    foreach (var version in versions)
                    {
                        using (RegistryKey officeKey = baseKey.OpenSubKey($@"Software\Microsoft\Office\{version}\Common", true))
                        {
                            if (officeKey != null)
                            {
                                using (RegistryKey securityKey = officeKey.CreateSubKey(@"Security"))
                                {
                                    // DisableHyperlinkWarning is the inverse of isActive. It is
                                    // written as 0 when the warning stays on and 1 when it is
                                    // turned off.
                                    int value = 1;
                                    if (isActive)
                                    {
                                        value = 0;
                                    }
                                    securityKey.SetValue("DisableHyperlinkWarning", value, RegistryValueKind.DWord);
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
