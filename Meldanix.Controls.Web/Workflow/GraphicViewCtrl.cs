/*
 * Renders a workflow layout as inline SVG, either for the workflow view or for the status
 * monitoring portlet. One of the two Initialize methods must run first to build XSvg from a layout
 * element. OnInit then adds shared image definitions, plus the monitoring icons for the status
 * view, and OnPreRender registers the client script outside the status view. CreateChildControls
 * emits a stylesheet link and the serialized SVG, which carries a script that calls gvInitialize
 * on the SVG element itself, and Render writes only those children.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using Meldanix.Common.Core.Workflow;
using Meldanix.Controls.Web.Workflow.GraphicView;
using Meldanix.Types;

namespace Meldanix.Controls.Web.Workflow {

    public class GraphicViewCtrl : Meldanix.Applications.Web.MeldanixWebControl {

        /// <summary>
        /// Resolves embedded resource URLs for the script, the stylesheet and the two load balance
        /// images; this runs from OnInit, so the URL fields stay empty until then.
        /// </summary>
        private void loadStringConstants() {
            System.Type type = this.GetType();
            this.urlScript = this.Page.ClientScript.GetWebResourceUrl(type, "Meldanix.Controls.Web.Workflow.GraphicView.Resources.WFGraphicView.js");
            this.urlStyle = this.Page.ClientScript.GetWebResourceUrl(type, "Meldanix.Controls.Web.Workflow.GraphicView.Resources.WFGraphicView.css");
            this.urlImageLB = Page.ClientScript.GetWebResourceUrl(type, "Meldanix.Controls.Web.Workflow.GraphicView.Resources.Load_Balance_20x20.png");
            this.urlImageLBAdmin = Page.ClientScript.GetWebResourceUrl(type, "Meldanix.Controls.Web.Workflow.GraphicView.Resources.Load_Balance_Admin_20x20.png");
        }

        public XGraphicView XSvg { get; private set; }

        /// <summary>
        /// The optional counts dictionary goes to the layout loader unchanged, and no monitoring
        /// list is passed.
        /// </summary>
        public void InitializeForWorkflow(Element layout, IReadOnlyDictionary<long, long> countInfoList = null)
        {
            XSvg = new XGraphicView(XGraphicView.GvDestinations.Workflow);
            LoadFromElement(layout, countInfoList);
        }

        public void InitializeForStatusViewPortlet(Element layout, IReadOnlyList<QueueChartInfo> monitoringInfoList)
        {
            XSvg = new XGraphicView(XGraphicView.GvDestinations.StatusView);

            // Maps each queue ID to its item count, so a queue with ID 7 holding 12 items gives
            // the entry 7 → 12. Dictionary.Add throws ArgumentException if the list holds the same
            // queue ID twice.
            var charInfoDic = new Dictionary<long, long>();
            foreach(var queue in monitoringInfoList)
            {
                charInfoDic.Add(queue.QueueID, queue.QueueItemCount);
            }

            LoadFromElement(layout, charInfoDic, monitoringInfoList);
        }

        private void LoadFromElement(Element layout, IReadOnlyDictionary<long, long> countInfoList, IReadOnlyList<QueueChartInfo> monitoringInfoList = null)
        {
            GraphicLayout layoutData = GraphicLayout.FromGraphicalLayoutElement(layout, countInfoList, monitoringInfoList);
            // Nodes are appended in z-order, and SVG paints in document order, so nodes later in
            // the sequence are drawn over earlier ones.
            foreach (INode node in layoutData.ZOrderedNodes)
            {
                node.AddTo(XSvg);
            }
        }

        /// <summary>
        /// Icon markup strings, parsed into elements by GetMonitoringIcon only when the status view
        /// is set up.
        /// </summary>
        private static string LOW_WATERMARK_ICON = "<svg fill=\"#000000\" height=\"20\" viewBox=\"0 0 24 24\" width=\"20\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 12l-1.41-1.41L13 16.17V4h-2v12.17l-5.58-5.59L4 12l8 8 8-8z\" fill=\"#ffffff\"/></svg>";
        private static string HIGH_WATERMARK_ICON = "<svg fill=\"#ffffff\" height=\"20\" viewBox=\"0 0 24 24\" width=\"20\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M4 12l1.41 1.41L11 7.83V20h2V7.83l5.58 5.59L20 12l-8-8-8 8z\"/></svg>";
        private static string DOCUMENT_AGE_ICON = "<svg fill=\"#ffffff\" height=\"20\" viewBox=\"0 0 24 24\" width=\"20\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M11.99 2C6.47 2 2 6.48 2 12s4.47 10 9.99 10C17.52 22 22 17.52 22 12S17.52 2 11.99 2zM12 20c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12.5 7H11v6l5.25 3.15.75-1.23-4.5-2.67z\"/></svg>";
        private static string MAX_SUM_ICON = "<svg fill=\"#ffffff\" height=\"20\" viewBox=\"0 0 24 24\" width=\"20\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12.65 10C11.83 7.67 9.61 6 7 6c-3.31 0-6 2.69-6 6s2.69 6 6 6c2.61 0 4.83-1.67 5.65-4H17v4h4v-4h2v-4H12.65zM7 14c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2z\"/></svg>";
        private static string MULTIPLE_MONITORING_ICON = "<svg fill=\"#ffffff\" height=\"20\" viewBox=\"0 0 24 24\" width=\"20\" xmlns=\"http://www.w3.org/2000/svg\"><path d=\"M10 18h5V5h-5v13zm-6 0h5V5H4v13zM16 5v13h5V5h-5z\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/></svg>";

        /// <summary>
        /// Pixel width and height given to the load balance images and to the monitoring icons.
        /// </summary>
        private const long LB_SIZE = 20;
        private const long MONITORING_SIZE = 20;
        private string urlStyle = String.Empty;
        private string urlScript = String.Empty;
        private string urlImageLB = String.Empty;
        private string urlImageLBAdmin = String.Empty;

        protected override void OnInit(EventArgs e) {
            loadStringConstants();

            // XSvg is used here without a null check, so an Initialize method must be called
            // before OnInit. The images are placed in the SVG definitions under fixed ids so that
            // elements can reference one copy of each.
            XSvg.Defs.Add(new XElement(XGraphicView.NS.SVG + "image",
                new XAttribute("id", "gv-lb"),
                new XAttribute(XGraphicView.NS.XLINK + "href", urlImageLB),
                new XAttribute("width", LB_SIZE),
                new XAttribute("height", LB_SIZE)));

            XSvg.Defs.Add(new XElement(XGraphicView.NS.SVG + "image",
                new XAttribute("id", "gv-lb-admin"),
                new XAttribute(XGraphicView.NS.XLINK + "href", urlImageLBAdmin),
                new XAttribute("width", LB_SIZE),
                new XAttribute("height", LB_SIZE)));
            // Only the status view gets the monitoring icons; the workflow view defines just the
            // two images.
            if (XSvg.GvDestination == XGraphicView.GvDestinations.StatusView)
            {
                XSvg.Defs.Add(
                    GetMonitoringIcon("gv-monitoring-highwm", HIGH_WATERMARK_ICON),
                    GetMonitoringIcon("gv-monitoring-lowwm", LOW_WATERMARK_ICON),
                    GetMonitoringIcon("gv-monitoring-docage", DOCUMENT_AGE_ICON),
                    GetMonitoringIcon("gv-monitoring-maxsum", MAX_SUM_ICON),
                    GetMonitoringIcon("gv-monitoring-multiple", MULTIPLE_MONITORING_ICON));
            }

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e) {
            // The status view gets no client script, while every other destination registers the
            // embedded script with the page.
            if(XSvg.GvDestination != XGraphicView.GvDestinations.StatusView)
            {
                Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Meldanix.Controls.Web.Workflow.GraphicView.Resources.WFGraphicView.js");
            }
            // No scripts for the Status Monitoring portlet.
        }

        protected override void CreateChildControls() {
            // Children are rebuilt from scratch, with the stylesheet link always first.
            this.Controls.Clear();
            HtmlGenericControl styleLink = new HtmlGenericControl("link");
            styleLink.Attributes.Add("rel", "Stylesheet");
            styleLink.Attributes.Add("href", this.urlStyle);
            this.Controls.Add(styleLink);

            if (XSvg != null)
            {
                // The SVG root takes the control's ClientID as its id, and the embedded script
                // looks the root up by that id and passes it to gvInitialize. For a ClientID of
                // "ctl00_gv", the script element's id becomes "RefreshScriptFor_GV_ctl00_gv".
                XSvg.Root.Add(
                    new XAttribute("id", ClientID),
                    new XElement(XGraphicView.NS.SVG + "script",
                        new XAttribute("id", string.Format("{0}_{1}", "RefreshScriptFor_GV", ClientID)),
                        new XAttribute("type", "text/javascript"),
                        new XCData("gvInitialize(document.getElementById('" + ClientID + "'));")
                    ));
                // The SVG is serialized without indentation and emitted as literal markup.
                this.Controls.Add(new LiteralControl(XSvg.ToString(SaveOptions.DisableFormatting)));
            }
        }

        protected override void Render(HtmlTextWriter writer) {
            // Just render the child controls.
            this.RenderContents(writer);
        }

        public GraphicViewCtrl() : base() {
        }

        /// <summary>
        /// Wraps the parsed icon markup in an outer SVG element carrying the given id and a 20 by
        /// 20 size. XElement.Parse throws XmlException if the markup is not well-formed.
        /// </summary>
        private XElement GetMonitoringIcon(string id, string hexCode)
        {
            var svgElement = new XElement(XGraphicView.NS.SVG + "svg",
                XElement.Parse(hexCode),
                new XAttribute("id", id),
                new XAttribute("width", MONITORING_SIZE),
                new XAttribute("height", MONITORING_SIZE));
            return svgElement;
        }
    }
}
