/*
 * Audit log entries for adding or removing a confidentiality code on a chart. Both nested classes
 * share EventAction 2 and are told apart by EventSubAction, 1 for added and 2 for removed. Each
 * formats a localized message from the code ID, the chart ID and the session user's name.
 */
using System;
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
using Meldanix.Common;
using Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes
{
    internal abstract class ChartLogItem : ConfidentialityCodesLogItem
    {
        #region Overridden Methods

        /// <summary>
        /// Both ConfidentialityCodeID and ChartID must be nonzero, and they are checked before the
        /// base save logic runs.
        /// </summary>
        protected override void OnBeforeSave()
        {
            Guard.VerifyArgumentNotZero(ConfidentialityCodeID, "ConfidentialityCodeID");
            Guard.VerifyArgumentNotZero(ChartID, "ChartID");

            base.OnBeforeSave();
        }

        #endregion

        internal class Added : ChartLogItem
        {
            protected internal override string FormatMessage()
            {
                return Strings.GetString("STR_RC_MRLOG_CHART_CONFCODE_ADDED", this.ConfidentialityCodeID, this.ChartID,
                                         base.Session.User.Name);
            }

            protected override long EventAction
            {
                get { return 2; }
            }

            protected override long EventSubAction
            {
                get { return 1; }
            }
        }

        internal class Removed : ChartLogItem
        {
            protected internal override string FormatMessage()
            {
                return Strings.GetString("STR_RC_MRLOG_CHART_CONFCODE_REMOVED", this.ConfidentialityCodeID, this.ChartID,
                                         base.Session.User.Name);
            }

            protected override long EventAction
            {
                get { return 2; }
            }

            protected override long EventSubAction
            {
                get { return 2; }
            }
        }
    }
}
