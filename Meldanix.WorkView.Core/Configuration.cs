/*
 * Loads process-wide limits and formats once from the "Meldanix.WorkView.Core" configuration
 * section and exposes them as read-only static properties. The static Configuration class asks
 * ConfigurationManager for the section, and that triggers ConfigurationSection.DeserializeElement.
 * DeserializeElement walks the XML, checks each known child element's "value" attribute and keeps
 * its own defaults for anything empty, out of range or unparsable. The static constructor then
 * copies the section's five values into static fields, so later readers never touch the
 * configuration system again. Validation problems are reported through ErrorViewerWriter, and none
 * of them stop startup.
 */
using System;
using System.Configuration;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Process-wide settings read once, in the static constructor, from the "Meldanix.WorkView.Core"
    /// section. Every value starts at its default, so a missing or broken section leaves the
    /// defaults in place rather than failing type initialization.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Field initializers run before the static constructor body, so these defaults are already
        /// in place if GetSection throws or returns null.
        /// </summary>
        private static int _unityEditableFilterMaxRows = ConfigurationSection.UnityEditableEmbeddedFilterMaxRowsDefaultValue;
        private static int _maxFilterSelectionForExecuteAction = ConfigurationSection.ExecuteFilterActionSelectionMaxRowsDefaultValue;
        private static string _erpDateFormat = ConfigurationSection.ERPDateFormatDefaultValue;
        /// <summary>
        /// Stays null, not an empty array, when the section is missing or has no usable domain
        /// list; callers reading FormattedTextIframeSupportedDomains must allow for null.
        /// </summary>
        private static string[] _formattedTextIframeSupportedDomains = null;
        private static bool _bypassDoctorVersionValidation = false;

        static Configuration() {
            try
            {
                // The "as" cast yields null when the section is absent or registered under another
                // type; the next line then throws and the catch below keeps every static default.
                ConfigurationSection configurationSection = ConfigurationManager.GetSection("Meldanix.WorkView.Core") as ConfigurationSection;
                // All five copies run in sequence with no partial failure between them, because
                // the section's getters only return fields that already hold either parsed values
                // or defaults.
                _unityEditableFilterMaxRows = configurationSection.UnityEditableFilterMaxRows;
                _maxFilterSelectionForExecuteAction = configurationSection.ExecuteActionFilterMaxSelectedRows;
                _erpDateFormat = configurationSection.ERPDateFormat;
                _formattedTextIframeSupportedDomains = configurationSection.FormattedTextIframeSupportedDomains; 
                _bypassDoctorVersionValidation = configurationSection.BypassDoctorVersionValidation;
            }
            catch (Exception err)
            {
                // The exception is handed to ErrorViewerWriter and swallowed, so type
                // initialization never fails and the static class stays usable with defaults.
                ErrorViewerWriter.Write(err);
            }
        }

        public static int UnityEditableFilterMaxRows {
            get {
                return _unityEditableFilterMaxRows;
            }
        }

        public static int MaxFilterSelectionForExecuteAction {
            get {
                return _maxFilterSelectionForExecuteAction;
            }
        }

        public static string ERPDateFormat {
            get {
                return _erpDateFormat;
            }
        }

        public static string[] FormattedTextIframeSupportedDomains { 
            get {
                return _formattedTextIframeSupportedDomains;
            }
        }

        public static bool BypassDoctorVersionValidation
        {
            get {
                return _bypassDoctorVersionValidation;
            }
        }
    }

    /// <summary>
    /// Custom section type whose values come only from the hand-written DeserializeElement below;
    /// base.DeserializeElement is not called, so no ConfigurationProperty metadata is involved.
    /// </summary>
    public class ConfigurationSection : System.Configuration.ConfigurationSection
    {
        /// <summary>
        /// Element names matched case-insensitively in DeserializeElement; each element carries its
        /// setting in a "value" attribute.
        /// </summary>
        private const string UnityEditableEmbeddedFiltersConfigurationProperty = "UnityEditableFilterMaxRows";
        private const string ExecuteActionFilterMaxSelectedRowsConfigurationProperty = "ExecuteActionFilterMaxSelectedRows";
        private const string ERPDateFormatConfigurationProperty = "ERPDateFormat";
        private const string FormattedTextIframeSupportedDomainsProperty = "FormattedTextIframeSupportedDomains";
        private const string BypassDoctorVersionValidationProperty = "BypassDoctorVersionValidation";

        /// <summary>
        /// Inclusive range for UnityEditableFilterMaxRows: values from 1 to 2000 are accepted, and
        /// anything else falls back to 250.
        /// </summary>
        public const int UnityEditableEmbeddedFiltersMinRows = 1;
        public const int UnityEditableEmbeddedFilterMaxRowsDefaultValue = 250;
        public const int UnityEditableEmbeddedFiltersMaxRows = 2000;

        /// <summary>
        /// Lower inclusive bound for ExecuteActionFilterMaxSelectedRows; together with the default
        /// and max below, values from 1 to 2000 are kept and anything else becomes 100.
        /// </summary>
        public const int ExecuteFilterActionSelectioninRows = 1;
        public const int ExecuteFilterActionSelectionMaxRowsDefaultValue = 100;
        public const int ExecuteFilterActionSelectionMaxRows = 2000;

        /// <summary>
        /// Used as the date format when no ERPDateFormat element is present or its value is empty.
        /// </summary>
        public const string ERPDateFormatDefaultValue = "yyyyMMdd";

        /// <summary>
        /// Built per instance from the constants, so the text always names the current property and
        /// default, here 250.
        /// </summary>
        private readonly string NoUnityEditableEmbeddedFilterConfigurationProperyFoundMessage = string.Format("No '{0}' was specied in the Meldanix.Core.WorkView configuration section of the web.config, defaulting to '{1}' objects.", UnityEditableEmbeddedFiltersConfigurationProperty, UnityEditableEmbeddedFilterMaxRowsDefaultValue);
        private readonly string InvalidUnityEditableEmbeddedFilterConfigurationProperyFoundMessage = string.Format("The '{0}' specified in the Meldanix.Core.WorkView configuration section of the web.config is invalid, defaulting to '{1}' objects.", UnityEditableEmbeddedFiltersConfigurationProperty, UnityEditableEmbeddedFilterMaxRowsDefaultValue);

        private readonly string NoExecuteActionFilterMaxSelectedRowsConfigurationPropertyFoundMessage = string.Format("No '{0}' was specied in the Meldanix.Core.WorkView configuration section of the web.config, defaulting to '{1}' objects.", ExecuteActionFilterMaxSelectedRowsConfigurationProperty, ExecuteFilterActionSelectionMaxRowsDefaultValue);
        private readonly string InvalidExecuteActionFilterMaxSelectedRowsConfigurationPropertyFoundMessage = string.Format("The '{0}' specified in the Meldanix.Core.WorkView configuration section of the web.config is invalid, defaulting to '{1}' objects.", ExecuteActionFilterMaxSelectedRowsConfigurationProperty, ExecuteFilterActionSelectionMaxRowsDefaultValue);

        private readonly string NoERPDateFormatConfigurationPropertyFoundMessage = "No 'ERPDateFormat' was specied in the Meldanix.Core.WorkView configuration section of the web.config, defaulting to 'yyyyMMdd' objects.";

        /// <summary>
        /// Each instance field starts at its default so that an element missing from the XML leaves
        /// a usable value.
        /// </summary>
        private int _unityEditableFilterMaxRows = UnityEditableEmbeddedFilterMaxRowsDefaultValue;
        private int _executeActionFilterMaxSelectedRows = ExecuteFilterActionSelectionMaxRowsDefaultValue;
        private string _erpDateFormat = ERPDateFormatDefaultValue;
        private string[] _formattedTextIframeSupportedDomains;
        private bool _bypassDoctorVersionValidation = false;

        public int UnityEditableFilterMaxRows {
            get {
                return _unityEditableFilterMaxRows;
            }
        }

        public int ExecuteActionFilterMaxSelectedRows {
            get { 
                return _executeActionFilterMaxSelectedRows; 
            }        
        }

        public string ERPDateFormat {
            get {
                return _erpDateFormat;
            }
        }
        
        public string[] FormattedTextIframeSupportedDomains {
            get { 
                return _formattedTextIframeSupportedDomains; 
            }
        }

        public bool BypassDoctorVersionValidation {
            get
            {
                return _bypassDoctorVersionValidation;
            }
        }

        /// <summary>
        /// Reads every remaining node in the section and acts only on start elements with a
        /// recognised name; unknown elements are skipped silently. When an element appears more
        /// than once, the last occurrence wins. An element with no "value" attribute is ignored and
        /// keeps the default with no message.
        /// </summary>
        protected override void DeserializeElement(System.Xml.XmlReader reader, bool serializeCollectionKey) {
            while (reader.Read()) {
                if (reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Invariant-culture, case-insensitive comparison, so
                    // "unityeditablefiltermaxrows" matches too.
                    if (string.Compare(reader.Name, UnityEditableEmbeddedFiltersConfigurationProperty, true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        if (reader.MoveToAttribute("value")) {
                            string valueAsString = reader.Value;
                            // An empty attribute only writes a message; the field keeps its
                            // default of 250.
                            if (string.IsNullOrEmpty(valueAsString)) {
                                ErrorViewerWriter.Write(0, NoUnityEditableEmbeddedFilterConfigurationProperyFoundMessage);
                            }
                            else {
                                bool valueIsNotParsable = false;
                                int valueAsInt = 0;
                                if (!int.TryParse(valueAsString, out valueAsInt)) {
                                    valueIsNotParsable = true;
                                }
                                // Parse failure and range failure share one path. Example: "0" is
                                // below 1, "3000" is above 2000 and "abc" fails TryParse, and all
                                // three log the invalid message and store 250, while "500" is
                                // stored as 500.
                                if (valueIsNotParsable || valueAsInt < UnityEditableEmbeddedFiltersMinRows || valueAsInt > UnityEditableEmbeddedFiltersMaxRows) {
                                    ErrorViewerWriter.Write(0, InvalidUnityEditableEmbeddedFilterConfigurationProperyFoundMessage);
                                    valueAsInt = UnityEditableEmbeddedFilterMaxRowsDefaultValue;
                                }
                                // Runs on both branches above, so the field receives either the
                                // validated value or the explicit default.
                                _unityEditableFilterMaxRows = valueAsInt;
                            }
                        }
                    }
                    else if (string.Compare(reader.Name, ExecuteActionFilterMaxSelectedRowsConfigurationProperty, true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        if (reader.MoveToAttribute("value")) {
                            string valueAsString = reader.Value;
                            if (string.IsNullOrEmpty(valueAsString)) {
                                ErrorViewerWriter.Write(0, NoExecuteActionFilterMaxSelectedRowsConfigurationPropertyFoundMessage);
                            }
                            else {
                                bool valueIsNotParsable = false;
                                int valueAsInt = 0;
                                if (!int.TryParse(valueAsString, out valueAsInt)) {
                                    valueIsNotParsable = true;
                                }
                                // Same pattern as the unity limit, with range 1 to 2000 and
                                // fallback 100; for example "2500" is stored as 100.
                                if (valueIsNotParsable || valueAsInt < ExecuteFilterActionSelectioninRows || valueAsInt > ExecuteFilterActionSelectionMaxRows) {
                                    ErrorViewerWriter.Write(0, InvalidExecuteActionFilterMaxSelectedRowsConfigurationPropertyFoundMessage);
                                    valueAsInt = ExecuteFilterActionSelectionMaxRowsDefaultValue;
                                }
                                _executeActionFilterMaxSelectedRows = valueAsInt;
                            }
                        }
                    }
                    else if (string.Compare(reader.Name, ERPDateFormatConfigurationProperty, true, System.Globalization.CultureInfo.InvariantCulture) == 0) {
                        if (reader.MoveToAttribute("value")) {
                            string valueAsString = reader.Value;
                            if (string.IsNullOrEmpty(valueAsString)) {
                                ErrorViewerWriter.Write(0, NoERPDateFormatConfigurationPropertyFoundMessage);
                            }
                            else {
                                // Taken verbatim with no check that it is a valid date format
                                // string.
                                _erpDateFormat = valueAsString;
                            }
                        }
                    }
                    else if (String.Compare(reader.Name, FormattedTextIframeSupportedDomainsProperty, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        // An empty value writes no message here; the field simply stays null.
                        if(reader.MoveToAttribute("value") && StringUtils.IsNotNullOrEmpty(reader.Value)) {
                            // Splits on commas and drops empty pieces without trimming. For
                            // example, "a.com,,b.com" gives two entries, and "a.com, b.com" keeps
                            // the leading space in " b.com".
                            _formattedTextIframeSupportedDomains = reader.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                    else if (String.Compare(reader.Name, BypassDoctorVersionValidationProperty, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        if (reader.MoveToAttribute("value") && StringUtils.IsNotNullOrEmpty(reader.Value))
                        {
                            bool valueOfAttribute;
                            // bool.TryParse accepts only "true" or "false" in any case,
                            // surrounding whitespace allowed; "1" or "yes" fail and log a message,
                            // and the field stays false.
                            bool isSuccess = bool.TryParse(reader.Value, out valueOfAttribute);
                            if (isSuccess)
                            {
                                _bypassDoctorVersionValidation = valueOfAttribute;
                            }
                            else
                            {
                                ErrorViewerWriter.Write(0, $"Could not convert {reader.Value} to a boolean.");
                            }
                        }
                    }
                }
            }
        }  
    }
}
