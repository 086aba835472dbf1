/*
 * Keeps a process-wide list of service locations, loaded once on first use and then cached. The
 * list comes from the client configuration or, when that has none, from the subkeys of a
 * machine-wide registry key. It is sorted by name and used by every lookup. A separate per-user
 * registry value remembers the last location chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Services.Client
{
    public static class ServiceLocationCollection
    {
        private static readonly object _lock = new object();

        private static List<ServiceLocation> _configurations;

        private static IEnumerable<ServiceLocation> Configurations
        {
            get
            {
                // The lock makes the first load happen once even with concurrent callers; later
                // calls return the same cached list object.
                lock (_lock)
                {
                    if (_configurations != null)
                    {
                        return _configurations;
                    }
                    _configurations = LoadFromConfig();
                    if (_configurations.Count == 0)
                    {
                        // Registry entries are read only when the configuration gives zero
                        // locations, so the two sources are never merged.
                        LoadFromRegistry(_configurations);
                    }
                    // Sort works in place on the loaded list, using the current culture's string
                    // order. An empty result is still cached, so loading is not attempted again.
                    _configurations.Sort((ServiceLocation serviceLoc1, ServiceLocation serviceLoc2) => serviceLoc1.Name.CompareTo(serviceLoc2.Name));
                    return _configurations;
                }
            }
        }

        public static bool LoadedFromRegistry { get; private set; }

        private static List<ServiceLocation> LoadFromConfig()
        {
            return ServiceClientConfiguration.Instance.ServiceLocations;
        }

        private static void LoadFromRegistry(ICollection<ServiceLocation> list)
        {
            // This is set before the key is opened, so it is true even when the registry key is
            // absent and nothing is added.
            LoadedFromRegistry = true;
            Microsoft.Win32.RegistryKey config = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Meldanix\\Service\\");
            if (config == null)
            {
                return;
            }
            // Subkeys that cannot be opened are skipped; each of the others becomes one
            // ServiceLocation.
            var subKeys = from keyName in config.GetSubKeyNames().Cast<string>()
                          select new
                          {
                              keyName = keyName,
                              subKey = config.OpenSubKey(keyName)
                          } into e
                          where e.subKey != null
                          select e;
            var serviceLocations = from e in subKeys
                                   select new ServiceLocation(e.subKey);
            CollectionUtils.AddRange(list, serviceLocations);
        }

        public static void SaveLastLocation(string name)
        {
            lock (_lock)
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                // The per-user key is opened for writing and created if absent. If creation fails,
                // the name is not saved and no error reaches the caller.
                key = key.OpenSubKey("SOFTWARE\\Meldanix\\Service\\", writable: true);
                if (key == null)
                {
                    try
                    {
                        key = Microsoft.Win32.Registry.CurrentUser;
                        key.CreateSubKey("SOFTWARE\\Meldanix\\Service\\");
                        key = key.OpenSubKey("SOFTWARE\\Meldanix\\Service\\", writable: true);
                    }
                    catch
                    {
                        key = null;
                    }
                }
                key?.SetValue("LastLocation", name);
            }
        }

        public static string GetLastLocation()
        {
            lock (_lock)
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                key = key.OpenSubKey("SOFTWARE\\Meldanix\\Service\\");
                if (key != null)
                {
                    // A missing value still passes through Convert.ToString; null is returned only
                    // when the key itself is absent.
                    return Convert.ToString(key.GetValue("LastLocation"));
                }
            }
            return null;
        }

        public static List<string> GetNames()
        {
            return (from serv in Configurations
                    select serv.Name).ToList();
        }

        public static IEnumerable<ServiceLocation> GetServiceLocations()
        {
            return Configurations;
        }

        public static ServiceLocation GetConfig(string name)
        {
            // Returns the first case-insensitive name match, or null when none matches.
            return Configurations.FirstOrDefault((ServiceLocation sl) => string.Compare(sl.Name, name, ignoreCase: true) == 0);
        }
    }
}
