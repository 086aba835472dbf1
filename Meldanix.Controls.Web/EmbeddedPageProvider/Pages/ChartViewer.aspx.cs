/*
 * Renders a chart viewer page for a chart model that was stored under a security token. The posted
 * Token field is looked up in SecurityTokenMap, and the ChartDTO found there is handed to the
 * markup as JSON through ChartModelJson. Page_Load adds jQuery, jQuery UI, the embedded viewer
 * script and styles, and the DataChart script, then fills the localized captions and the download
 * file name that the page reads. Token and Chart keep a found value for the rest of the request,
 * but an empty result is looked up again on the next read.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.Charts.Models;
using Meldanix.Controls.Web.EmbeddedPageProvider.Resources;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public class ChartViewer : WebClientBase
    {
        /// <summary>
        /// Toolbar captions, filled by TranslateStrings with escaping so they can sit inside
        /// JavaScript string literals.
        /// </summary>
        protected string strRcRotateLeft;
        protected string strRcRotateRight;
        protected string strRcSave;
        protected string strRcPrint;
        protected string strRcDisplayLabels;
        protected string strRcHideLabels;
        protected string strRcDisplayLegend;
        protected string strRcHideLegend;
        /// <summary>
        /// Download name for the chart, chosen in TranslateStrings from the locale.
        /// </summary>
        protected string fileName;

        private string _token = null;
        private ChartDTO _chartModel = null;
        private string _chartModelJson = null;

        protected HtmlForm mainForm;
        
        /// <summary>
        /// Read from the posted Token field. An empty result is not kept, so every read tries the
        /// form again until a value is found.
        /// </summary>
        protected string Token
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_token))
                {
                    _token = Request.Form["Token"];
                }
                return _token;
            }
        }

        /// <summary>
        /// Stays null while no token is posted or the map returns nothing. The cast throws
        /// InvalidCastException if the token maps to an object of another type.
        /// </summary>
        protected ChartDTO Chart
        {
            get
            {
                if (_chartModel == null && StringUtils.IsNotNullOrEmpty(Token))
                {
                    _chartModel = (ChartDTO)SecurityTokenMap.Retrieve(Token);
                }
                return _chartModel;
            }
        }

        /// <summary>
        /// Serialized again on every read. With no chart it yields the text null, so the markup
        /// still receives a valid JavaScript literal.
        /// </summary>
        protected string ChartModelJson
        {
            get
            {
                if (Chart != null)
                {
                    _chartModelJson = Json.SerializeObject(Chart);
                }
                else
                {
                    _chartModelJson = "null";
                }
                return _chartModelJson;
            }
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            AddScripts();
            TranslateStrings();
        }

        private void AddScripts()
        {
            AddJQuery();
            AddScriptFile(WebConfiguration.JQueryUIPath);
            EmbedResources();
            // The version query string changes the script URL whenever WebConfiguration.Version
            // changes. For example, VirtualRoot /app gives /app/Scripts/DataChart/DataChart.js?v=
            // followed by that version.
            AddScriptFile(string.Format("{0}/Scripts/DataChart/DataChart.js?v={1}", WebConfiguration.VirtualRoot, WebConfiguration.Version));
        }

        private void EmbedResources()
        {
            EmbeddedResources.RegisterClientScriptResource(Page, "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Scripts.chartviewer.js");
            Controls.Add(EmbeddedResources.GetStyleLiteralControl(Page, "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Styles.ChartViewer.css", null));
            Controls.Add(EmbeddedResources.GetStyleLiteralControl(Page, "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Styles.material-icons.css", null));
        }

        private void TranslateStrings()
        {
            // The rotate, save and print captions use EscapeJsString, while the label and legend
            // toggles use EscapeJsMessageString.
            strRcRotateLeft = Localize("STR_RC_ROTATELEFT", EscapeType.EscapeJsString);
            strRcRotateRight = Localize("STR_RC_ROTATERIGHT", EscapeType.EscapeJsString);
            strRcSave = Localize("STR_RC_SAVE", EscapeType.EscapeJsString);
            strRcPrint = Localize("STR_RC_PRINT", EscapeType.EscapeJsString);
            strRcDisplayLabels = Localize("STR_RC_DISPLAY_LABELS", EscapeType.EscapeJsMessageString);
            strRcHideLabels = Localize("STR_RC_HIDE_LABELS", EscapeType.EscapeJsMessageString);
            strRcDisplayLegend = Localize("STR_RC_DISPLAY_LEGEND", EscapeType.EscapeJsMessageString);
            strRcHideLegend = Localize("STR_RC_HIDE_LEGEND", EscapeType.EscapeJsMessageString);
            // Fetched unescaped because it is used as a file name, not as script text.
            var defaultFileName = Localize("STR_RC_CHART_FILE", EscapeType.None);
            // When Locale.AsciiCharactersOnly() returns true, the localized name goes through
            // GetFileNameWithUnicode. Otherwise the fixed name Chart is used.
            fileName = Locale.AsciiCharactersOnly() ? FilenameUtility.GetFileNameWithUnicode(defaultFileName) : "Chart";
        }

        /// <summary>
        /// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
