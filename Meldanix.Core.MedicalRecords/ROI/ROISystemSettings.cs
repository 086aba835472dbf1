/*
 * Holds the ROI settings row for one data source and exposes its fields and flag bits as typed
 * properties. A static loader reads the row through a data-access object. GetROISystemSettings
 * reaches that loader through CoreUtility.GetDatasourceCollection under a fixed cache key. A
 * missing row is replaced with an empty one, and GetMaskedPhone combines the stored mask and
 * static text to format phone numbers.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using FenteLor;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROISystemSettings :
        CoreDataObjectContainerDataSourceBased<roisystemsettings>
    {
        /// <summary>
        /// Wraps roiSystemSettingsLoader so GetROISystemSettings can hand it to the shared
        /// datasource lookup.
        /// </summary>
        private static DatasourceLoader<ROISystemSettings> _roiSystemSettingsLoader =
            new DatasourceLoader<ROISystemSettings>(roiSystemSettingsLoader);

        #region Data Properties

        public PatientIDMethod PatientIDMethod
        {
            get { return (PatientIDMethod) dataObject.patientidmethod; }
            set { dataObject.patientidmethod = (long) value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

	    /// <summary>
	    /// Each of these booleans reads one bit of Flags, so setting Flags changes all of them at
	    /// once.
	    /// </summary>
	    public bool RequireApproval { get { return Flags.IsFlagSet(ROISystemSettingsFlags.UseFacilityApproval); } }
        public bool UseUnity { get { return Flags.IsFlagSet(ROISystemSettingsFlags.UseUnity); } }
        public bool IsROILite { get { return Flags.IsFlagSet(ROISystemSettingsFlags.IsROILite); } }
        public long BusinessCalendarID {get { return dataObject.wcalnum; } }
        public bool OnHoldPushesDueDate { get { return Flags.IsFlagSet(ROISystemSettingsFlags.OnHoldPushesDueDate); } }
        /// <summary>
        /// True only when report capture is licensed for this data source and the flag bit is also
        /// set; the license is checked on every read.
        /// </summary>
        public bool EnableGatherExternalDoc { get { return ReleaseOfInformationUtility.IsReportCaptureLicensed(DataSourceName) && Flags.IsFlagSet(ROISystemSettingsFlags.EnableGatherExternalDoc); } }
        public bool FilterDocTypes { get { return Flags.IsFlagSet(ROISystemSettingsFlags.FilterDocTypes); } }
        public bool StandardizePacketPages { get { return Flags.IsFlagSet(ROISystemSettingsFlags.StandardizePacketPages); } }
        public string PhoneStatic
        {
            get
            {
                // Every backslash-32 sequence in the stored text becomes a space before the text
                // is used as the mask's static part.
                return dataObject.staticstring.Replace("\\32", " ");
            }
        }

        public long PacketDocumentTypeID { get { return dataObject.printitemtypenum; } set { dataObject.printitemtypenum = value; } }
        public string PhoneMask
        {
            get
            {
                return dataObject.phonemask;
            }
        }

        public bool DeleteExternalDocuments { get { return (ReleaseOfInformationUtility.IsReportCaptureLicensed(DataSourceName) && Flags.IsFlagSet(ROISystemSettingsFlags.DeleteExternalDocuments)); } }
		public ROISystemInfo SystemInfo { get; private set; }
        #endregion

        #region Constructors

        internal ROISystemSettings(string datasourceName, roisystemsettings roiSystemSettingsDO)
        {
            Guard.VerifyArgumentNotNull(datasourceName, "datasourceName");

            //If there are no ROISettings in the database, create a new ROISystemSettings DO
            if(roiSystemSettingsDO == null)
                roiSystemSettingsDO = new roisystemsettings();

            DataSourceName = datasourceName;
            // After the check above, the stored row is never null, so every data property can read
            // it.
            dataObject = roiSystemSettingsDO;
            SystemInfo = new ROISystemInfo(datasourceName);
        }

        #endregion
        
        internal string GetMaskedPhone(string rawPhone)
        {
            var phone = rawPhone;
            // Formatting happens only when both the mask and the phone contain visible text.
            // Otherwise the input is returned unchanged, so null stays null and a phone with no
            // mask stays raw.
            if (!string.IsNullOrWhiteSpace(this.PhoneMask) && !string.IsNullOrWhiteSpace(rawPhone))
            {
                var mask = new MaskedString()
                {
                    Mask = this.PhoneMask,
                    Static = this.PhoneStatic
                };
                // The raw value is loaded first and then read back in formatted form, using the
                // mask and the static text.
                mask.SetValue(rawPhone, MaskedString.Format.Raw);
                phone = mask.GetString(MaskedString.Format.Formatted);
            }
            return phone;
        }

        internal static ROISystemSettings GetROISystemSettings(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(datasourceName, _roiSystemSettingsLoader,
                                                       CacheKey.ROISystemSettings);
        }

        private static ROISystemSettings roiSystemSettingsLoader(string datasourceName)
        {
            var roiDA = new ROISystemSettingsDataAccess(datasourceName);
            return roiDA.GetROISystemSettings();
        }
    }
}
