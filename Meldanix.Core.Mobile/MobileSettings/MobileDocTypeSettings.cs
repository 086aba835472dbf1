using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Mobile.MobileSettings
{
    /// <summary>
    /// Reads the mbdoctypesettings table from the named data source.
    /// </summary>
    internal class MobileDocTypeSettingsDataAccess : DataAccessBase
    {
        internal MobileDocTypeSettingsDataAccess(string datasource) : base(datasource)
        {
        }

        /// <summary>
        /// Built once and shared across instances; it selects every row with no filter, so each
        /// document type with a row appears once per row.
        /// </summary>
        private static readonly IQuery _getAllSettings = Select
            .From<mbdoctypesettings>()
            .EndQuery;

        internal MobileDocTypeSettingsList GetAllSettings()
        {
            return _getAllSettings.ExecuteListAs<MobileDocTypeSettingsList>(NewDataOperation());
        }
    }

    /// <summary>
    /// Settings that are made at a Document Type level so that the applicable setting can be easily returned for applying
    /// to a document.  (This object is parallel to the 'mbdoctypesettings' table in the database).
    /// </summary>
    public class MobileDocTypeSettings : CoreDataObjectContainerDataSourceBased<mbdoctypesettings>
    {
        public long DocumentTypeID => dataObject.itemtypenum;
        private long Flags => dataObject.flags;

        /// <summary>
        /// True when the MobileDeviceCreatable bit is set in the row's flags, regardless of the
        /// other bits.
        /// </summary>
        public bool IsMobileDeviceCreatable()
        {
            return Flags.IsFlagSet(MobileDocTypeSettingsFlags.MobileDeviceCreatable);
        }

        /// <summary>
        /// Obtains all Mobile Doc Type settings
        /// </summary>
        public static MobileDocTypeSettingsList GetAllSettings(Session session)
        {
            // Delegating to DataAccess
            var mobileDocTypeSettingsDataAccess = new MobileDocTypeSettingsDataAccess(session.DataSourceName);
            {
                // A new data access object is made per call, so each call queries the database
                // again; there is no caching.
                return mobileDocTypeSettingsDataAccess.GetAllSettings();
            }

        }
    }

    /// <summary>
    /// List of Mobile Doc Type settings
    /// </summary>
    public class MobileDocTypeSettingsList : DataObjectList<MobileDocTypeSettings>
    {
        public MobileDocTypeSettingsList() { }

        public MobileDocTypeSettingsList(System.Collections.Generic.IEnumerable<MobileDocTypeSettings> settings)
            : base(settings)
        { }
    }

}
