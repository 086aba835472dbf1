using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// Represents a setting for a particular field application
    /// </summary>
    public sealed class FieldApplicationSetting : DataObjectContainer<fappsettings>
    {
        private const string PRIVATE_SETTINGS_PREFIX = "Private_";
        private const string CLIENT_SETTINGS_PREFIX = "Client_";

        /// <summary>
        /// These are the built-in settings keyed by type. GetSettingsCore returns one entry per
        /// default, so a setting missing here is never returned or settable.
        /// </summary>
        static readonly Dictionary<FieldApplicationSettingType, FieldApplicationSetting> _defaults;

        static FieldApplicationSetting()
        {
            _defaults = new Dictionary<FieldApplicationSettingType, FieldApplicationSetting>();

            _defaults[FieldApplicationSettingType.View_KeywordList_DefaultKeyset_ID]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.View_KeywordList_DefaultKeyset_ID.ToString(),
                    Intoption = 0
                };

            _defaults[FieldApplicationSettingType.View_DocumentList_DefaultMaxResults]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.View_DocumentList_DefaultMaxResults.ToString(),
                    Intoption = 0
                };

            // A thumbnail width of 75 pixels applies until a stored value replaces it.
            _defaults[FieldApplicationSettingType.View_DocumentList_ThumbnailPixelWidth]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.View_DocumentList_ThumbnailPixelWidth.ToString(),
                    Intoption = 75
                };

            // The page data stream limit defaults to 5000000.
            _defaults[FieldApplicationSettingType.View_DocumentList_MaximumPageDataStreamSize]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.View_DocumentList_MaximumPageDataStreamSize.ToString(),
                    Intoption = 5000000
                };

            // Bool defaults keep their value in Intoption, with 0 meaning false.
            _defaults[FieldApplicationSettingType.View_DocumentList_AutoOpenFirstDocument]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Bool,
                    Name = FieldApplicationSettingType.View_DocumentList_AutoOpenFirstDocument.ToString(),
                    Intoption = 0
                };

            _defaults[FieldApplicationSettingType.Thread_OnBase_ConnectUsingSessionKeyOnly]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Bool,
                    Name = FieldApplicationSettingType.Thread_OnBase_ConnectUsingSessionKeyOnly.ToString(),
                    Intoption = 0
                };

            _defaults[FieldApplicationSettingType.SyncEngine_OnBase_ThreadCount]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.SyncEngine_OnBase_ThreadCount.ToString(),
                    Intoption = 0
                };

            _defaults[(FieldApplicationSettingType.Sync_Desktop_EnableOnDemandAppSync)]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.Sync_Desktop_EnableOnDemandAppSync.ToString(),
                    Intoption = 0
                };

            // deprecated, just here to make show default button work correctly
            _defaults[FieldApplicationSettingType.Sync_Desktop_AddDataEnableDragAndDrop]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Bool,
                    Name = FieldApplicationSettingType.Sync_Desktop_AddDataEnableDragAndDrop.ToString(),
                    Intoption = 0 // false
                };

            _defaults[FieldApplicationSettingType.Sync_Desktop_AddDataDefaultDocumentTypeID]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.Sync_Desktop_AddDataDefaultDocumentTypeID.ToString(),
                    Intoption = 0
                };

            // deprecated, just here to make show default button work correctly
            _defaults[FieldApplicationSettingType.Sync_Desktop_AddDataIncludeSubfolders]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Bool,
                    Name = FieldApplicationSettingType.Sync_Desktop_AddDataIncludeSubfolders.ToString(),
                    Intoption = 0 // false
                };

            // deprecated, just here to make show default button work correctly
            _defaults[FieldApplicationSettingType.Sync_Desktop_AddDataUploadImportTimerInterval]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.Sync_Desktop_AddDataUploadImportTimerInterval.ToString(),
                    Intoption = 15 // units = minutes
                };

            // deprecated, just here to make show default button work correctly
            _defaults[FieldApplicationSettingType.Sync_Desktop_AddDataMaximumUploadThreads]
                = new FieldApplicationSetting()
                {
                    Type = FieldApplicationSettingDataType.Int,
                    Name = FieldApplicationSettingType.Sync_Desktop_AddDataMaximumUploadThreads.ToString(),
                    Intoption = 3
                };
        }

        /// <summary>
        /// Initializes a new instance of a Field Application Setting
        /// </summary>
        public FieldApplicationSetting()
        {
            // A new instance counts as a default that is not yet stored; Load clears this flag for
            // rows read from the database.
            IsDefault = true;
            Charoption = String.Empty;
            Dateoption = BelviZaEmptyTime.Value;
            Intoption = 0;
        }

        /// <summary>
        /// Copies every field including IsDefault, so a copy of a default is still inserted rather
        /// than updated when saved.
        /// </summary>
        private FieldApplicationSetting(FieldApplicationSetting prototype)
        {
            FieldApplicationID = prototype.FieldApplicationID;
            Name = prototype.Name;
            Type = prototype.Type;
            Charoption = prototype.Charoption;
            Dateoption = prototype.Dateoption;
            Intoption = prototype.Intoption;
            IsDefault = prototype.IsDefault;
        }

        /// <summary>
        /// Loads Data Object
        /// </summary>
        /// <param name="loader">Data Object Loader</param>
        public override void Load(IDataObjectLoader loader)
        {
            base.Load(loader);
            // Rows loaded from the database are stored ones, so SetSetting will update them rather
            // than insert them.
            IsDefault = false;
        }

        /// <summary>
        /// Gets or sets Field Application ID
        /// </summary>
        public long FieldApplicationID
        {
            get { return this.dataObject.fieldappid; }
            set { this.dataObject.fieldappid = value; }
        }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name
        {
            get { return this.dataObject.settingname; }
            set { this.dataObject.settingname = value; }
        }

        /// <summary>
        /// Gets or sets Type
        /// </summary>
        public FieldApplicationSettingDataType Type
        {
            get { return (FieldApplicationSettingDataType)(int)this.dataObject.datatype; }
            set { this.dataObject.datatype = (int)value; }
        }

        /// <summary>
        /// Gets or sets whether this Setting is simply a default and not yet stored in the database
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets this Setting's Integer Option
        /// </summary>
        public long Intoption
        {
            get { return this.dataObject.intoption; }
            set { this.dataObject.intoption = value; }
        }

        /// <summary>
        /// Gets or sets this Setting's Date Option
        /// </summary>
        public DateTime Dateoption
        {
            get { return this.dataObject.dateoption; }
            set { this.dataObject.dateoption = value; }
        }

        /// <summary>
        /// Gets or sets this Setting's Character Option
        /// </summary>
        public string Charoption
        {
            get { return this.dataObject.charoption; }
            set { this.dataObject.charoption = value; }
        }

        /// <summary>
        /// Gets or sets this Setting's Boolean Option
        /// </summary>
        public bool Booloption
        {
            // Any nonzero value reads as true, but the setter stores only 0 or 1.
            get { return this.dataObject.intoption != 0; }
            set { this.dataObject.intoption = value ? 1 : 0; }
        }

        /// <summary>
        /// Gets Value
        /// </summary>
        /// <returns>Gets Value from Intoption, Booloption, Dateoption, or Charoption depending on a setting's type</returns>
        public string GetValue()
        {
            string value = "";
            switch (this.Type)
            {
                case FieldApplicationSettingDataType.Int:
                    value = this.Intoption.ToString();
                    break;
                case FieldApplicationSettingDataType.Bool:
                    // GetValue treats only exactly 1 as true, so a stored 2 gives "False" here
                    // while Booloption returns true.
                    value = (Intoption == 1) ? "True" : "False";
                    break;
                case FieldApplicationSettingDataType.Date:
                    value = this.Dateoption.ToString();
                    break;
                case FieldApplicationSettingDataType.String:
                    value = this.Charoption;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Sets Value
        /// </summary>
        /// <param name="value">Value</param>
        /// <remarks>
        /// Choice of field to set in setting object depends on a setting's type. The value must be convertible to the appropriate type, otherwise an exception is thrown.
        /// </remarks>
        public void SetValue(string value)
        {
            switch (this.Type)
            {
                case FieldApplicationSettingDataType.Int:
                    // Convert.ToInt64 throws on non-numeric text and returns 0 for a null string.
                    this.Intoption = Convert.ToInt64(value);
                    break;
                case FieldApplicationSettingDataType.Bool:
                    // Any text other than "true" in any case stores 0. A null value throws.
                    this.Intoption = value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ? 1 : 0;
                    break;
                case FieldApplicationSettingDataType.Date:
                    DateTime dt = new DateTime();
                    // A Date value arrives as epoch seconds in string form, for example "0", and
                    // is converted by Utility.EpochToDateTime.
                    dt = Utility.EpochToDateTime(Convert.ToInt64(value));
                    this.Dateoption = dt;
                    break;
                case FieldApplicationSettingDataType.String:
                    this.Charoption = value;
                    break;
            }
        }

        /// <summary>
        /// Gets Settings for a Field Application, 
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="fappid">Field Application ID</param>
        /// <param name="excludePrivateSettings">Exclude Private Settings</param>
        /// <returns>List of Settings</returns>
        public static FieldApplicationSettingList GetSettings(Session session, long fappid, bool excludePrivateSettings = true)
        {
            Data.BriefcaseDataAccess dataAccess = new Data.BriefcaseDataAccess(session.DataSourceName);
            var dbSettings = dataAccess.GetSettings(session, fappid);

            return GetSettingsCore(fappid, excludePrivateSettings, dbSettings);
        }

        internal static bool IsAClientOnlyFieldApplicationSetting(FieldApplicationSetting setting)
        {
            // The prefix check is case-sensitive and culture-sensitive.
            return setting.Name.StartsWith(CLIENT_SETTINGS_PREFIX);
        }

        private static FieldApplicationSettingList GetSettingsCore(long fappid, bool excludePrivateSettings, FieldApplicationSettingList settingsDatabaseCopy)
        {
            FieldApplicationSettingList settingList = new FieldApplicationSettingList();

            foreach (FieldApplicationSetting fas in _defaults.Values)
            {
                // Settings whose names start with "Private_" are left out only when the caller
                // asks for it; GetSetting and SetSetting pass false so they can reach them.
                if (excludePrivateSettings && fas.Name.StartsWith(PRIVATE_SETTINGS_PREFIX))
                {
                    // Do not include this setting. We only want non-private settings.
                    continue;
                }

                // "AllowSyncUncommitted" is deprecated and no longer valid. This operator is just here to make sure
                // that if someone tries to access its value or alter it, nothing happens.
                if (fappid == 4 && fas.Name == "AllowSyncUncommitted")
                {
                    continue;
                }

                // Stored rows are matched to defaults by a case-sensitive name compare.
                // SingleOrDefault throws if two stored rows share a name, and stored rows with no
                // matching default are dropped.
                FieldApplicationSetting def = settingsDatabaseCopy.SingleOrDefault(s => String.Compare(s.Name, fas.Name) == 0);
                if (def == null)
                {
                    // Works on a copy, so the shared static default is never changed by
                    // FieldApplicationID or by SetValue.
                    def = new FieldApplicationSetting(fas);
                    def.FieldApplicationID = fappid;
                }

                settingList.Add(def);
            }

            return settingList;
        }

        /// <summary>
        /// Gets a specific setting for a field application
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="fieldappid">Field Application ID</param>
        /// <param name="settingname">Setting Name</param>
        /// <returns>Field Application Setting</returns>
        public static FieldApplicationSetting GetSetting(
            Session session, long fieldappid, string settingname)
        {
            FieldApplicationSetting fas =
                GetSettings(session, fieldappid, false).SingleOrDefault(
                    delegate(FieldApplicationSetting s) 
                    { 
                        // Name lookup here ignores case, while GetSettingsCore matches stored rows
                        // case-sensitively.
                        return String.Compare(settingname, s.Name, StringComparison.OrdinalIgnoreCase) == 0; 
                    });

            if (fas == null)
            {
                // Also thrown for a name not in the defaults, even when the database holds a row
                // by that name.
                throw new Exception("Requested setting does not exist in defaults.");
            }

            return fas;
        }

        /// <summary>
        /// Sets a specific setting for a field application
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="fieldappid">Field Application ID</param>
        /// <param name="settingname">Setting Name</param>
        /// <param name="value">Value</param>
        public static void SetSetting(Session session, long fieldappid, string settingname, string value)
        {
            FieldApplicationSetting fas =
                GetSettings(session, fieldappid, false).SingleOrDefault(
                    delegate(FieldApplicationSetting s) 
                    { 
                        return String.Compare(settingname, s.Name, true) == 0; 
                    });

            if (fas == null)
            {
                throw new Exception("Requested Setting does not exist in defaults.");
            }

            // Works on a copy so that the list returned by GetSettings is not changed.
            FieldApplicationSetting fasToSet = new FieldApplicationSetting(fas);
            fasToSet.SetValue((String)value);
            fasToSet.FieldApplicationID = fieldappid;

            Data.BriefcaseDataAccess dataAccess = new Data.BriefcaseDataAccess(
                session.DataSourceName);

            // A setting that came only from the defaults is inserted; a setting read from the
            // database is updated.
            if (fasToSet.IsDefault)
            {
                dataAccess.StoreSetting(fasToSet);
            }
            else
            {
                dataAccess.UpdateSetting(fasToSet);
            }
        }
    }

    /// <summary>
    /// Represents a list of <seealso cref="FieldApplicationSetting"/>
    /// </summary>
    public class FieldApplicationSettingList : DataObjectList<FieldApplicationSetting>
    {
    }
}
