/*
 * A keyword value readable as either a normalized or a localized string. ICoreAbsKeyword.get_Value
 * returns this type.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Logging;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
   internal interface ICoreAbsKeywordValue
   {
      #region Methods

      string GetNormalizedString();
      string GetLocalizedString();
        #endregion
   }
}
