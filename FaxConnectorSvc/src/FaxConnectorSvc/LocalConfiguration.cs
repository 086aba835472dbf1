/*
 * Holds the service's configuration XML and the path of its rules file, both kept beside the entry
 * assembly. The static constructor reads config.xml once on first use and sets Loaded to false if
 * the file is missing or cannot be read. Configuration can then be replaced in memory and written
 * back with Save, which overwrites the file.
 */
using System;
using System.IO;
using System.Reflection;
using Meldanix.Integrations.Fax;
using static Meldanix.Integrations.Fax.Diagnostics;
using System.Diagnostics;

namespace FaxConnectorSvc {
    static class LocalConfiguration {
        #region Constructors
        /// <summary>
        /// Loads the configuration string from config.xml in the directory of the entry assembly.
        /// </summary>
        static LocalConfiguration() {
            // Example: an entry assembly at C:\Svc\FaxConnectorSvc.exe gives C:\Svc\config.xml and
            // C:\Svc\faxrules.xml.
            configPath = string.Format(@"{0}\config.xml", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            RulesPath = string.Format(@"{0}\faxrules.xml", Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            _configString = null;

            // A missing file leaves the string null, and Loaded false.
            if(File.Exists(configPath)) {
                try {
                    using(TextReader reader = new StreamReader(configPath)) {
                        _configString = reader.ReadToEnd();
                        Loaded = true;
                        reader.Close();
                    }
                }
                catch {
                    // A read failure of any kind leaves Loaded false.
                    Loaded = false;
                }
            }
            else {
                Loaded = false;
            }
        }
        #endregion

        static public bool Loaded {
            get;
            private set;
        }

        /// <summary>The fax rules file, faxrules.xml beside config.xml.</summary>
        static public string RulesPath {
            get;
            private set;
        }

        static private string configPath;
        static private string _configString;
        /// <summary>
        /// The setter changes only memory; Save must follow for the file to change.
        /// </summary>
        static public string Configuration {
            get {
                return _configString;
            }
            set {
                _configString = value;
            }
        }

        static public void Save() {
            try {
                // FileMode.Create truncates an existing file or creates a new one.
                using(FileStream stream = new FileStream(configPath, FileMode.Create, FileAccess.Write)) {
                    using(StreamWriter writer = new StreamWriter(stream)) {
                        writer.Write(_configString);
                        writer.Close();
                    }
                }
            }
            catch(IOException ioe) {
                // Errors are logged and not rethrown, so Save returns normally either way.
                Log.WriteEntry(string.Format("Failed to Save Configuration:\nMessage:\n{0}", ioe.Message), EventLogEntryType.Error,
                                  (int)DiagnosticEventLogCodes.FAILED_SAVE_CONFIGURATION);
            }
            catch(Exception e) {
                Log.WriteEntry(string.Format("Failed to Save Configuration:\nMessage:\n{0}", e.Message), EventLogEntryType.Error,
                                  (int)DiagnosticEventLogCodes.FAILED_SAVE_CONFIGURATION);
            }
        }
    }
}
