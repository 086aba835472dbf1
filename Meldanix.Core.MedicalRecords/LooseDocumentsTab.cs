/*
 * Holds a user ID and a UI preference ID for a loose-documents view, and offers a static lookup of
 * a chart's loose sheets for a user; that lookup ignores the instance state.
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
namespace Meldanix.Core.MedicalRecords
{
    class LooseDocumentsTab
    {
        /// <summary>
        /// Passes the user ID straight to the chart, so any per-user selection of sheets happens in
        /// Chart.GetLooseSheets.
        /// </summary>
        internal static MedicalRecordsDocumentList GetDocuments( Chart chart, long userID )
        {
            return chart.GetLooseSheets( userID );
        }

        /// <summary>
        /// Both values are stored as given, with no validation, and stay writable through the
        /// setters.
        /// </summary>
        internal LooseDocumentsTab( long userID, long uiPreferenceID )
        {
            _userID = userID;
            _uiPreferenceID = uiPreferenceID;
        }

        #region VARIABLES AND PROPERTIES
        private long _uiPreferenceID;
        internal long UIPreferenceID
        {
            get { return _uiPreferenceID; }
            set { _uiPreferenceID = value; }
        }

        private long _userID;
        internal long UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }
        #endregion
    }
}
