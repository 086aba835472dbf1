using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords
{
    class ReleaseOfInformationUtility
    {
        #region Public Static

        /// <summary>
        /// Determines if Release of Information is Licensed
        /// </summary>
        /// <param name="session"></param>
        /// <returns><c>True</c> if licensed, otherwise <c>False</c></returns>
        public static bool IsROILicensed(Session session)
        {
            // Both the product license and an existing ROI system settings record are needed; a
            // license without settings counts as unlicensed.
            return (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.ReleaseOfInformation) && ROISystemSettings.GetROISystemSettings(session.DataSourceName) != null);
        }

        public static bool IsLicensedForDeficiencies(string dataSourceName)
        {
            bool result = false;

            // Any of the three HIM products enables deficiencies.
            try
            {
                LicenseManager licenseManager = LicenseManager.GetLicenseManager(dataSourceName);
                result = (licenseManager.IsProductLicensed(ProductType.MedicalRecordsHIMPlus)
                            || licenseManager.IsProductLicensed(ProductType.MedicalRecordsHIMProductLine)
                            || licenseManager.IsProductLicensed(ProductType.MedicalRecordsDeficiencyManagement));
            }
            catch (ArgumentNullException) { }

            return result;
        }

        /// <summary>
        /// Checks to see if the Report Capture product is licensed.
        /// </summary>
        /// <param name="datasourceName">The data source name</param>
        /// <returns>true if Report Capture is licensed, else false</returns>        
        public static bool IsReportCaptureLicensed(string datasourceName)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(datasourceName);
            return lm.IsProductLicensed(ProductType.ReportCaptureSuite);
        }

        #endregion
    }
}
