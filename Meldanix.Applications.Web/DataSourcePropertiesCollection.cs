/*
 * Loads each data source's properties from the server once and keeps them in an application-wide
 * dictionary keyed by lowercased name, so later requests reuse the cached object. A collection
 * instance is bound to one name. GetDataSourceProperties returns the cached entry or, under a lock
 * on the application state, calls InitDataSourceProperties, which sends a system-properties
 * service request and copies the response into a DataSourceProperties. The dictionary is created
 * on first use of the type and reached through HttpContext.Current, so the lookups need a current
 * HTTP context.
 */
using Meldanix.Applications.Web.SOA;

using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Authentication;
using Meldanix.Public;
using Element = Meldanix.Types.Element;

namespace Meldanix.Applications.Web
{
    ///<summary>
    ///The list of available data sources that we will be logging into.
    ///</summary>
    public class DataSourcePropertiesCollection
    {
        private DataSourceProperties _loadedDataSourceProperties = null;

        /// <summary>
        /// Created on first access and filled field by field by InitDataSourceProperties;
        /// GetDataSourceProperties later replaces it with the object held in the shared dictionary.
        /// </summary>
        protected virtual DataSourceProperties LoadedDataSourceProperties
        {
            get
            {
                if (_loadedDataSourceProperties == null)
                {
                    _loadedDataSourceProperties = new DataSourceProperties();
                }
                return _loadedDataSourceProperties;
            }
        }

        public string LoadedDataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        /// <summary>
        /// The same dictionary instance is shared by all requests and sessions of the application.
        /// </summary>
        static private Dictionary<string, Meldanix.Applications.Web.DataSourceProperties> DataSources
        {
            get
            {
                return HttpContext.Current.Application["__dataSources"]
                    as Dictionary<string, Meldanix.Applications.Web.DataSourceProperties>;
            }
        }

        /// <summary>
        /// We want to make sure that we have at least data source to initialize.
        /// </summary>
        static DataSourcePropertiesCollection()
        {
            // Runs once per AppDomain on first use of the type; the null check keeps a dictionary
            // that is already stored intact.
            if (HttpContext.Current.Application["__dataSources"] == null)
            {
                HttpContext.Current.Application["__dataSources"] =
                    new Dictionary<string, Meldanix.Applications.Web.DataSourceProperties>();
            }
        }

        private string _dataSourceName = string.Empty;

        public DataSourcePropertiesCollection(string dataSourceName)
        {
            // Lowercased so the name matches the dictionary keys: "Prod" and "PROD" share one
            // entry. A null name throws here.
            _dataSourceName = dataSourceName.ToLowerInvariant();
        }

        public static bool IsDataSourceLoaded(string dataSourceName)
        {
            bool isLoaded = false;
            string dataSourceNameLower = dataSourceName.ToLowerInvariant();
            if (DataSources.ContainsKey(dataSourceNameLower))
            {
                isLoaded = true;
            }

            return isLoaded;
        }

        public static DataSourceProperties GetSpecificDataSourceProperties(string dataSourceName)
        {
            string dataSourceNameLower = dataSourceName.ToLowerInvariant();
            // Throws KeyNotFoundException when the name has not been loaded yet;
            // GetDataSourceProperties loads it on demand instead.
            return DataSources[dataSourceNameLower];
        }

        public virtual DataSourceProperties GetDataSourceProperties()
        {
            // The first check reads without the lock; it is repeated inside the lock because
            // another request may add the entry between the two checks, and Dictionary.Add would
            // throw on the duplicate key.
            if (IsDataSourceLoaded(_dataSourceName))
            {
                _loadedDataSourceProperties = (DataSourceProperties)DataSources[_dataSourceName];
            }
            else
            {
                lock (HttpContext.Current.Application)
                {
                    if (!DataSources.ContainsKey(_dataSourceName))
                    {
                        // The service call runs while the lock is held, so other requests loading
                        // any data source wait for it; if it throws, nothing is added and a later
                        // call tries again.
                        _loadedDataSourceProperties = InitDataSourceProperties();
                        DataSources.Add(_dataSourceName, _loadedDataSourceProperties);
                    }
                    else
                    {
                        _loadedDataSourceProperties = (DataSourceProperties)DataSources[_dataSourceName];
                    }
                }
            }
            return _loadedDataSourceProperties;
        }

        protected virtual DataSourceProperties InitDataSourceProperties()
        {
            try
            {

                LoadedDataSourceProperties.DataSourceName = _dataSourceName;

                IRequest serviceRequest = (IRequest)Meldanix.Public.Factory.CreateObject(typeof(IRequest));

                serviceRequest.ServiceProvider = "OnBase\\Client";
                serviceRequest.Name = "Login\\GetSystemProperties";
                serviceRequest.AddParameter("Datasource", LoadedDataSourceProperties.DataSourceName);
                // Only ServiceException is translated below; other failures, such as a missing
                // property or an unknown enum name, propagate unchanged.
                var response = Accessor.ExecuteRequest(serviceRequest, false);
                IElement systemProperties = response.Parameters.AccessElement("SystemProps");

                var coreVersion = Convert.ToString(systemProperties.Properties["CoreVersion"]);
                //The full version is 14.0.0.{Build Number}.  We only need the core version.
                LoadedDataSourceProperties.CoreVersion = coreVersion.Substring(0, 6);
                LoadedDataSourceProperties.EnableChallengeLogon = Convert.ToBoolean(systemProperties.Properties["EnableChallengeLogon"]);
                // Enum.Parse accepts a member name or its number as text; any other value throws
                // ArgumentException.
                LoadedDataSourceProperties.AuthenticationMethod =
                    (AuthenticationMethod)Enum.Parse(typeof(AuthenticationMethod),
                        systemProperties.Properties["DomainAuthenticationType"].ToString());
                LoadedDataSourceProperties.DomainRequired = Convert.ToBoolean(systemProperties.Properties["DomainRequired"]);
                LoadedDataSourceProperties.AllowFailOverToInteractiveMode = Convert.ToBoolean(systemProperties.Properties["AllowFailoverToInteractiveMode"]);
                LoadedDataSourceProperties.DefaultSpecifiedDomain = Convert.ToString(systemProperties.Properties["DefaultSpecifiedDomain"]);

                IElementList specifiedDomains = response.Parameters.AccessList("SpecifiedDomains");
                // SpecifiedDomains stays null when the list is missing or empty, so readers must
                // check for null rather than for zero items.
                if (specifiedDomains != null && specifiedDomains.Count > 0)
                {
                    LoadedDataSourceProperties.SpecifiedDomains = new ArrayList();
                    foreach (Element specifiedDomain in specifiedDomains)
                    {
                        LoadedDataSourceProperties.SpecifiedDomains.Add(specifiedDomain.Properties["Name"]);
                    }
                }

                // A number outside the enum still casts without error and is stored as an unnamed
                // SystemTypes value.
                LoadedDataSourceProperties.SystemType = (DataSourceProperties.SystemTypes)
                    (Convert.ToInt64(systemProperties.Properties["SystemType"]));

                LoadedDataSourceProperties.PromptUserForUnacceptedEula = Convert.ToBoolean(systemProperties.Properties["promptUserForUnsignedEULA"]);
                Int64 institutionLevel = Convert.ToInt64(systemProperties.Properties["InstitutionLevel"]);
                // Only levels above one enable institutions: 2 gives true, while 0 or 1 gives
                // false.
                LoadedDataSourceProperties.EnableInstitution = institutionLevel > 1;
                LoadedDataSourceProperties.AllowMarkupsWithoutRevisionStamp = Convert.ToBoolean(systemProperties.Properties["AllowMarkupsWithoutRevisionStamp"]);
                LoadedDataSourceProperties.PreventLeadingWildcardsInKeywordQueries = Convert.ToBoolean(systemProperties.Properties["PreventLeadingWildcardsInKeywordQueries"]);
                LoadedDataSourceProperties.PreventTrailingWildcardsInKeywordQueries = Convert.ToBoolean(systemProperties.Properties["PreventTrailingWildcardsInKeywordQueries"]);
                LoadedDataSourceProperties.DisplayMikgValue = Convert.ToBoolean(systemProperties.Properties["DisplayMikgValue"]);
                LoadedDataSourceProperties.NoReverseAutofillFilter = Convert.ToBoolean(systemProperties.Properties["NoReverseAutofillFilter"]);
                LoadedDataSourceProperties.UseUnicode = Convert.ToBoolean(systemProperties.Properties["UseUnicode"]);
                LoadedDataSourceProperties.DatabaseIs64bit = Convert.ToBoolean(systemProperties.Properties["DatabaseIs64bit"]);
                // License flags come from a separate element of the same response, not from
                // SystemProps.
                IElement institutionalLicensesElement = response.Parameters.AccessElement("InstitutionalLicenses");
                LoadedDataSourceProperties.EDMLicense = Convert.ToBoolean(institutionalLicensesElement.Properties["HasEDM"]);
                LoadedDataSourceProperties.UnityIntegrationLicense = Convert.ToBoolean(institutionalLicensesElement.Properties["HasUnityIntegration"]);
            }
            catch (ServiceException)
            {
                // Rethrown as a login failure carrying the data source name and a localized
                // connection error; the caught exception is not attached.
                throw new LoginException(
                        String.Format("Failed to load datasource [{0}]", LoadedDataSourceProperties.DataSourceName),
                        Meldanix.Localization.Strings.GetString("STR_RC_ERRORCONNECTINGTODATABASE")
                    );
            }
            // This is the same object that GetDataSourceProperties stores in the shared
            // dictionary.
            return LoadedDataSourceProperties;
        }

    }
}
