/*
 * Holds the broker's runtime settings: the data source definitions, the trace level, and the
 * vendor lookup and vendor cache search options. They come from one of two sources. The
 * parameterless constructor reads and checks the LOBBroker configuration section. The other
 * constructor takes values a caller supplies through a VendorCacheSearchOptions object, without
 * checks. After construction the fields are only read, through read-only properties, a data source
 * lookup that throws for unknown names, a table of extra assemblies some ERP libraries need, and a
 * trace method that formats and logs only while tracing is on.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Integrations.LOBBroker
{
    public class ConfigSettings
    {
        /// <summary>
        /// Separators for the vendor master lookup sequence setting; a value such as "A, B;C"
        /// splits into "A", " B" and "C", and the loop below trims each to "A", "B", "C".
        /// </summary>
        internal static char[] _SplitCharacters = new char[] { ',', ';' };

        /// <summary>
        /// Reads the configuration section and throws a LOBBrokerException when the section is
        /// absent or when either vendor cache count is zero or negative.
        /// </summary>
        public ConfigSettings()
        {
            LOBBrokerConfigSection configSection = LOBBrokerConfigSection.GetConfiguration();
            if (configSection == null)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_LOADING_CONFIG_SECTION"), ErrorCode.ERROR_LOADING_CONFIG_SECTION);
            }
            _dataSourceDefinitions = configSection.DataSources;
            // Split keeps empty entries, so a trailing separator as in "A;B;" adds an empty
            // operation name to the sequence.
            string[] vendorLookupSequences = configSection.AccountsPayableAPI.VendorMasterLookupSequenceElement.Split(_SplitCharacters);
            foreach (string vendorMasterLookupOp in vendorLookupSequences)
            {
                _vendorMasterLookupOperationSequence.Add(vendorMasterLookupOp.Trim());
            }

            // Both counts must be at least 1. The auto-complete maximum is checked first, so when
            // both are bad only its error is reported.
            if (configSection.AccountsPayableAPI.VendorCacheAutoCompleteResultsMaxElement <= 0)
            {
                throw new LOBBrokerException(
                    Strings.GetString(
                        "STR_LOBBR_ERROR_BAD_CONFIG_VALUE",
                        "VendorCacheAutoCompleteResultsMax",
                        configSection.AccountsPayableAPI.VendorCacheAutoCompleteResultsMaxElement),
                    ErrorCode.ERROR_BAD_CONFIG_VALUE);
            }

            if (configSection.AccountsPayableAPI.VendorCacheSearchMinCharsElement <= 0)
            {
                throw new LOBBrokerException(
                    Strings.GetString(
                        "STR_LOBBR_ERROR_BAD_CONFIG_VALUE",
                        "VendorCacheSearchMinCharsElement",
                        configSection.AccountsPayableAPI.VendorCacheSearchMinCharsElement),
                    ErrorCode.ERROR_BAD_CONFIG_VALUE);
            }

            // These fields are assigned only after both checks have passed.
            _vendorCacheSearchMinChars = configSection.AccountsPayableAPI.VendorCacheSearchMinCharsElement;
            _vendorMasterKeyedLookupOp = configSection.AccountsPayableAPI.VendorMasterKeyedLookupOpElement;
            _vendorMasterLookupReturnMultiple = configSection.AccountsPayableAPI.VendorMasterLookupReturnMultipleElement;
            _vendorCacheAutoCompleteResultsMax = configSection.AccountsPayableAPI.VendorCacheAutoCompleteResultsMaxElement;
            _vendorCacheDebugFilter = configSection.AccountsPayableAPI.VendorCacheDebugFilterElement;
            _traceLevel = configSection.TraceLevelElement;
        }

        /// <summary>
        /// Builds settings from caller-supplied values, without reading configuration and without
        /// the positive-count checks of the other constructor.
        /// </summary>
        public ConfigSettings(DataSourceDefinitions dsDefinitions, int tracelevel, VendorCacheSearchOptions vendorCacheSearchOptions)
        {
            _dataSourceDefinitions = dsDefinitions;
            _traceLevel = tracelevel;
            _vendorCacheSearchMinChars = vendorCacheSearchOptions.VendorCacheSearchMinChars;
            _vendorMasterKeyedLookupOp = vendorCacheSearchOptions.VendorMasterKeyedLookupOp;
            // Keeps the caller's list itself rather than a copy, so later changes to that list
            // show through VendorMasterLookupOperationSequence.
            _vendorMasterLookupOperationSequence = vendorCacheSearchOptions.VendorMasterLookupSequence;
            _vendorMasterLookupReturnMultiple = vendorCacheSearchOptions.VendorMasterLookupReturnMultiple;
            _vendorCacheAutoCompleteResultsMax = vendorCacheSearchOptions.VendorCacheAutoCompleteResultsMax;
            // A null filter becomes an empty string, matching the field's initial value.
            _vendorCacheDebugFilter = vendorCacheSearchOptions.VendorCacheDebugFilter ?? string.Empty;
        }

        private const string LawsonAssembly = "Meldanix.Integrations.LawsonERPActivities.dll";
        private const string SAPAssembly = "Meldanix.Integrations.SAPERPActivities.dll";
        private const string PeopleSoftAssembly = "Meldanix.Integrations.PeopleSoftERPActivities.dll";

        private DataSourceDefinitions _dataSourceDefinitions;
        private int _vendorCacheSearchMinChars;
        private int _traceLevel;
        private bool _vendorMasterLookupReturnMultiple;
        private int _vendorCacheAutoCompleteResultsMax;
        private string _vendorMasterKeyedLookupOp = string.Empty;
        private string _vendorCacheDebugFilter = string.Empty;
        private List<string> _vendorMasterLookupOperationSequence = new List<string>();

        /// <summary>
        /// Extra assemblies that must be found in the GAC before a given ERP library is loaded. The
        /// key is compared with a data source's LOBDllPath, so only a path equal to the PeopleSoft
        /// library file name picks up this entry.
        /// </summary>
        private Dictionary<string, List<string>> _dllDependencies = new Dictionary<string, List<string>>
        {
            { PeopleSoftAssembly, new List<string>() { "Microsoft.Adapters.Common.LOBActivity.dll" } },
        };

        public DataSourceDefinitions DataSourceDefinitions
        {
            get
            {
                return _dataSourceDefinitions;
            }
        }

        /// <summary>
        /// Looks a data source up by name and turns the null returned for an unknown name into a
        /// LOBBrokerException, so callers never receive null.
        /// </summary>
        public DataSourceDefinition GetDataSourceDef(string dsName)
        {
            DataSourceDefinition dataSource = DataSourceDefinitions[dsName];
            if (dataSource == null)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_UNKNOWN_DATASOURCE", dsName), ErrorCode.ERROR_UNKNOWN_DATASOURCE);
            }
            return dataSource;
        }

        public IEnumerable<string> VendorMasterLookupOperationSequence
        {
            get
            {
                return _vendorMasterLookupOperationSequence;
            }
        }

        public string VendorMasterKeyedLookupOp
        {
            get
            {
                return _vendorMasterKeyedLookupOp;
            }            
        }

        /// <summary>
        /// Returns the stored list for a known library, or a new empty list otherwise, so callers
        /// can iterate the result without a null check.
        /// </summary>
        public List<string> GetDllDependencies(string dllName)
        {
            if (_dllDependencies.ContainsKey(dllName))
            {
                return _dllDependencies[dllName];
            }
            return new List<string>();
        }

        public int VendorCacheSearchMinChars
        {
            get
            {
                return _vendorCacheSearchMinChars;
            }
        }

        public int TracingLevel
        {
            get
            {
                return _traceLevel;
            }
        }

        /// <summary>
        /// Any trace level above zero enables tracing; zero or a negative level turns it off.
        /// </summary>
        public bool TracingOn
        {
            get
            {
                return (_traceLevel > 0);
            }
        }

        /// <summary>
        /// The inverse of the return-multiple setting: true when a lookup is expected to yield a
        /// single vendor.
        /// </summary>
        public bool ThrowErrIfNoSingleVendorFound
        {
            /*
             * ReturnMultiple means on successful call return multiple vendors
             */
            get
            {
                return !_vendorMasterLookupReturnMultiple;
            }
        }

        public string VendorCacheDebugFilter
        {
            get
            {
                return _vendorCacheDebugFilter;
            }
        }

        public int VendorCacheAutoCompleteResultsMax
        {
            get
            {
                return _vendorCacheAutoCompleteResultsMax;
            }
        }

        /// <summary>
        /// Formats message with parameters and logs it only while tracing is on. For example,
        /// "Executing LOB Operation '{0}'" with "Pay" logs "Executing LOB Operation 'Pay'", along
        /// with the data source and context.
        /// </summary>
        public void LogTrace(string dataSource, string context, string tag, string message, params object[] parameters)
        {
            if (TracingOn)
            {
                LOBBrokerLogger.Instance.LogTrace(string.Format(message, parameters), dataSource, context);
            }
        }
    }

    /*
     * Needed to get around the "total" number of parameters issue with Activities/Workflow Console.
     */

    public class VendorCacheSearchOptions
    {
        public VendorCacheSearchOptions()
        {

        }
        public int VendorCacheSearchMinChars { get; set;}

        public string VendorMasterKeyedLookupOp { get; set;}

        /// <summary>
        /// The second ConfigSettings constructor stores this list by reference.
        /// </summary>
        public List<string> VendorMasterLookupSequence { get; set;}

        public bool VendorMasterLookupReturnMultiple { get; set;}

        public int VendorCacheAutoCompleteResultsMax { get; set; }

        public string VendorCacheDebugFilter { get; set;}
    }
}
