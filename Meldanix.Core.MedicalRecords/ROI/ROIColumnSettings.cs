using System;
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
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Common.MedicalRecords.ROI;
    using Meldanix.Core.MedicalRecords.ROI.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    public class ROIColumnSettings : DataObjectContainer<roidatafieldconfig>
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the field type of the Setting
        /// </summary>
        public ROIMetaDataType FieldType
        {
            get
            {
                // A stored number is cast straight to the enum without a range check, so an
                // unknown value passes through as an undefined member.
                return (ROIMetaDataType)this.dataObject.fieldnum;
            }
            set
            {
                this.dataObject.fieldnum = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the UI context of the Setting
        /// </summary>
        public ROIUIContextType Context
        {
            get
            {
                // As with FieldType, the stored number is cast directly with no check.
                return (ROIUIContextType)this.dataObject.uicontext;
            }
            set
            {
                this.dataObject.uicontext = (long)value;
            }
        }

        /// <summary>
        /// Get or sets the sequence of the element
        /// </summary>
        public long Sequence
        {
            get
            {
                // Used to order the columns within a UI context.
                return this.dataObject.seqnum;
            }
            set
            {
                this.dataObject.seqnum = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns a list of available Settings
        /// </summary>
        public static ROIColumnSettingsList GetROIColumnSettingsList(ROIUIContextType context, string datasource)
        {
            var dataAccess = new ROIColumnSettingsDataAccess(datasource);
            // Returns the settings for one UI context only.
            return dataAccess.GetROIColumnSettingsList(context);
        }
    }
}
