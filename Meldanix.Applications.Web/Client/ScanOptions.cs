/*
 * Code-behind for the scan options page. On load it fills protected string fields with localized
 * labels for the OK and Cancel buttons, the dialog title, the scanner choice and the show-settings
 * option, and the page markup then emits those fields.
 */
#region Using Directives

using System;

#endregion

namespace Meldanix.Applications.Web.Client
{
    /// <summary>
    /// Page object for ScanOptions.aspx
    /// </summary>
    public class ScanOptions : WebClientBase
    {
        #region Page Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            LocalizeStrings();
        }

        private void LocalizeStrings()
        {
            strOk = Localize("STR_RC_OK");
            strCancel = Localize("STR_RC_CANCEL");
            strRcScanOptions = Localize( "STR_RC_SCANOPTIONS" );
            strRcSelectScanner = Localize( "STR_RC_SELECTSCANNER" );
            showSettingsBeforeScan = Localize( "STR_RC_SHOWSCANNERSETTINGS" );
        }

        #endregion

        #region Declarations

        /// <summary>
        /// These start as empty strings, so the markup writes blank text rather than null if it
        /// reads them before load runs.
        /// </summary>
        protected string strOk = string.Empty;
        protected string strCancel = string.Empty;
        protected string strRcScanOptions = string.Empty;
        protected string strRcSelectScanner = string.Empty;
        protected string showSettingsBeforeScan = string.Empty;

        #endregion

    }
}
