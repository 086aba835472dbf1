/*
 * Declares a list type of ROIColumnSettings on DataObjectList with no members of its own.
 * ROIColumnSettings.GetROIColumnSettingsList returns this type.
 */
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
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Data.Legacy;

    public class ROIColumnSettingsList : DataObjectList<ROIColumnSettings>
    {

    }
}
