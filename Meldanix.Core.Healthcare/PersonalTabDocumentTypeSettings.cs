using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Represents the setting for a document's specific inclusion on the Personal tab
    /// </summary>
    public class PersonalTabDocumentTypeSettings : DataObjectContainer<medusertabsettings>
    {
        /// <summary>
        /// Constructs a new PersonalTabDocumentTypeSettings object.
        /// </summary>
        public PersonalTabDocumentTypeSettings() { }

        /// <summary>
        /// The ID of a DocumentType object.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
            set
            {
                dataObject.itemtypenum = value;
            }
        }

        /// <summary>
        /// The order in which the document should be listed (escept that items marked with "-1" should be sorted by document date descending)
        /// </summary>
        public long Sequence
        {
            get
            {
                return dataObject.seqnum;
            }
            set
            {
                dataObject.seqnum = value;
            }
        }

        /// <summary>
        /// The user ID for which this setting applies.
        /// </summary>
        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        /// <summary>
        /// Gets the IDs of document types configured to show in the personal tab for a given user ID.
        /// This method could return an empty set if the user has not configured any other Document Types to show up in the personal tab.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="userID">The user ID</param>
        /// <returns>A set of IDs of the Document Types configured to show in the personal tab for the given user ID</returns>
        public static HashSet<long> GetDocumentTypeIDs(string dataSourceName, long userID)
        {
            // A set is used so that duplicate settings for the same document type appear only
            // once.
            var retval = new HashSet<long>();

            // Each call queries the database; the settings themselves are not cached.
            foreach (var setting in getSettings(dataSourceName, userID))
            {
                retval.Add(setting.DocumentTypeID);
            }

            return retval;
        }

        /// <summary>
        /// Gets the list of Document Types configured to show in the personal tab for a given user ID.
        /// This method could return an empty list if the user has not configured any other Document Types to show up in the personal tab.
        /// It could also return an empty list if the user has configured Document Types to show up in the personal tab, but none of these Document Types
        /// have any clinical containers associated to them.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="userID">The user ID</param>
        /// <returns>The list of Document Types configured to show in the personal tab for a given user ID</returns>
        public static DocumentTypeList GetDocumentTypes(string dataSourceName, long userID)
        {
            var retval = new DocumentTypeList();

            foreach (var setting in getSettings(dataSourceName, userID))
            {
                // Settings whose document type has no patient clinical container are not in the
                // cached list, so they are dropped from the result.
                var docType = GetMedicalDocumentTypes(dataSourceName).Find(setting.DocumentTypeID);
                if (null != docType)
                {
                    retval.Add(docType);
                }
            }

            return retval;
        }

        /// <summary>
        /// Gets the <see cref="DocumentTypeList"/> of Document Types that are configured to appear on the Personal Tab in iChartConnect or ResultsAccess <br/>
        /// This function also caches the result.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <returns>A list of Document Types</returns>
        public static DocumentTypeList GetMedicalDocumentTypes(string dataSourceName)
        {
            // Cached under MedicalDocumentTypes per data source; the filter runs only when the
            // cache is filled, so container changes show only after that entry is cleared.
            return CoreUtility.GetDatasourceCollection<DocumentTypeList>(dataSourceName, dsn => {
                var retval = new DocumentTypeList();
                // The outer dataSourceName is used instead of the lambda's dsn argument.
                foreach (var docType in DocumentType.GetDocumentTypes(dataSourceName))
                {
                    if (docType.HasPatientClinicalContainer(dataSourceName))
                    {
                        retval.Add(docType);
                    }
                }
                return retval;
            }, CacheKey.HealthcareMedicalDocumentTypes);
        }

        private static IEnumerable<PersonalTabDocumentTypeSettings> getSettings(string dataSourceName, long userID)
        {
            return new Data.PersonalTabDocumentTypeSettingsDataAccess(dataSourceName).GetSettings(userID);
        }

        /// <summary>
        /// Determines if settings have been defined for this user
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="userID">The User ID</param>
        /// <returns>True if there are any PersonalTabDocumentTypeSettings for the given User ID</returns>
        public static bool IsConfigured(string dataSourceName, long userID)
        {
            // True as soon as any setting row exists for the user, even one whose document type
            // would be filtered out by GetDocumentTypes.
            return getSettings(dataSourceName, userID).HasItems();
        }

        /// <summary>
        /// Saves the list of PersonalTabDocumentTypeSettings for a given User ID to the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="userID">The user ID</param>
        /// <param name="settings">The new set of <see cref="PersonalTabDocumentTypeSettings"/> for the given User ID
        /// to replace any existing settings</param>
        public static void UpdateSettings(string dataSourceName, long userID, IEnumerable<PersonalTabDocumentTypeSettings> settings)
        {
            // The given settings replace the user's whole existing set.
            new Data.PersonalTabDocumentTypeSettingsDataAccess(dataSourceName).UpdateSettings(userID, settings);
        }
    }
}
