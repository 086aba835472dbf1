/*
 * Reads the web.config's Meldanix.Logging section into LoggingProperties and a list of
 * LoggingRoute, and hands both to a LoggingFrameRoutes that does the editing. The frame's
 * SaveButtonEnabled callback turns Save on after an edit. Save asks the frame for the edited
 * values. It then loads the file again from disk, so changes to other parts of it made since
 * opening are kept. It rewrites the section's attributes and replaces both route collections
 * wholesale before writing the file back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Meldanix.Logging;
using Meldanix.Web.ManagementConsole.Logging;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Shows and edits the web.config's diagnostics settings, its Meldanix.Logging section: the
    /// event source, self-debugging, the truncation length and the diagnostic (Routes) and audit
    /// (AuditRoutes) routes, in the console's route editor. Save writes them back into the
    /// section; its other settings (the Meldanix event log) stay as they are.
    /// </summary>
    public class Diagnostics : Form
    {
        /// <summary>
        /// Relative to the document node, so only a section directly under the root configuration
        /// element is found.
        /// </summary>
        private const string SectionPath = "configuration/Meldanix.Logging";

        private readonly string _webConfigPath;
        /// <summary>
        /// Whether Save first asks the user to confirm.
        /// </summary>
        private readonly bool _showConfirm;
        private readonly LoggingFrameRoutes _routesFrame;
        private readonly Button btnSave = new Button();
        private readonly Button btnClose = new Button();

        public Diagnostics(string webConfigPath, bool showConfirm, string displayConfigType)
        {
            _webConfigPath = webConfigPath;
            _showConfirm = showConfirm;

            Text = Localize.GetString("STR_RC_VIEW_DIAGNOSTICS_SETTINGS") + " - " + displayConfigType;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(900, 620);

            XmlDocument doc = LoadWebConfig();
            XmlElement section = doc.SelectSingleNode(SectionPath) as XmlElement;
            var properties = new LoggingProperties();
            var routes = new List<LoggingRoute>();
            if (section != null)
            {
                // A missing WindowsEventLogging element or sourcename attribute gives an empty
                // source; GetAttribute returns an empty string for an absent attribute.
                properties.EventSource = (section.SelectSingleNode("WindowsEventLogging") as XmlElement)?.GetAttribute("sourcename") ?? string.Empty;
                bool selfDebug;
                // An absent or unparsable attribute gives false; bool.TryParse accepts "true" in
                // any letter case.
                properties.SelfDebug = bool.TryParse(section.GetAttribute("SelfDebug"), out selfDebug) && selfDebug;
                int truncate;
                // The section's default when the attribute is absent.
                properties.TruncateLogValues = int.TryParse(section.GetAttribute("TruncateLogValues"), out truncate) ? truncate : 2048;
                ReadRoutes(section, "Routes", LoggingRoute.SourceType.Diagnostics, routes);
                ReadRoutes(section, "AuditRoutes", LoggingRoute.SourceType.Audit, routes);
            }
            else
            {
                // With no section there are no routes, and the other properties keep the defaults
                // of a new LoggingProperties.
                properties.TruncateLogValues = 2048;
            }

            _routesFrame = new LoggingFrameRoutes(routes, properties);
            // Leaves a 40-pixel strip at the bottom for the buttons. With the 900 by 620 client
            // size, Save sits at x 732 and Close at x 813.
            _routesFrame.SetBounds(0, 0, ClientSize.Width, ClientSize.Height - 40);
            _routesFrame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _routesFrame.SaveButtonEnabled = () => btnSave.Enabled = true;
            Controls.Add(_routesFrame);

            btnSave.Text = Localize.GetString("STR_RC_SAVE");
            btnSave.SetBounds(ClientSize.Width - 168, ClientSize.Height - 32, 75, 23);
            btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Save starts disabled and is disabled again after a successful write, so it is
            // enabled only while there are unsaved edits.
            btnSave.Enabled = false;
            btnSave.Click += btnSave_Click;
            btnClose.Text = Localize.GetString("STR_RC_CLOSE");
            btnClose.SetBounds(ClientSize.Width - 87, ClientSize.Height - 32, 75, 23);
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Closing discards unsaved edits without asking.
            btnClose.DialogResult = DialogResult.Cancel;
            Controls.Add(btnSave);
            Controls.Add(btnClose);
            CancelButton = btnClose;
        }

        private XmlDocument LoadWebConfig()
        {
            var doc = new XmlDocument();
            // Keeps the file's spacing and layout when the document is saved back.
            doc.PreserveWhitespace = true;
            using (XmlReader reader = XmlReader.Create(_webConfigPath))
            {
                doc.Load(reader);
            }
            return doc;
        }

        /// <summary>
        /// Each Route element of the collection, with its add elements' keys and values.
        /// </summary>
        private static void ReadRoutes(XmlElement section, string collectionName, LoggingRoute.SourceType source, List<LoggingRoute> routes)
        {
            XmlNode collection = section.SelectSingleNode(collectionName);
            if (collection == null)
            {
                return;
            }
            // Only Route elements directly inside the collection are read; other children are
            // ignored. A Route without a name gets an empty one.
            foreach (XmlNode node in collection.SelectNodes("Route"))
            {
                var element = (XmlElement)node;
                var route = new LoggingRoute(element.GetAttribute("name")) { Source = source };
                foreach (XmlNode pair in element.SelectNodes("add"))
                {
                    // Assigning through the indexer means a repeated key keeps the last value. A
                    // missing value attribute gives an empty string.
                    route.Pairs[((XmlElement)pair).GetAttribute("key")] = ((XmlElement)pair).GetAttribute("value");
                }
                routes.Add(route);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Route errors stop the save before any confirmation is asked.
            if (_routesFrame.ContainsErrors)
            {
                MessageBox.Show(Localize.GetString("STR_RC_ROUTE_ERRORS"), Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (_showConfirm && MessageBox.Show(Localize.GetString("STR_RC_CONFIRM_SAVE"), Localize.GetString("STR_RC_SAVE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // Works on a fresh copy of the file rather than the one read in the constructor,
                // so only this section changes.
                XmlDocument doc = LoadWebConfig();
                XmlElement section = doc.SelectSingleNode(SectionPath) as XmlElement;
                if (section == null)
                {
                    section = doc.CreateElement("Meldanix.Logging");
                    doc.DocumentElement.AppendChild(section);
                }

                var properties = new LoggingProperties();
                _routesFrame.GetGlobalProperties(properties);
                section.SetAttribute("TruncateLogValues", properties.TruncateLogValues.ToString());
                // Written in lower case, which bool.TryParse reads back in the constructor.
                section.SetAttribute("SelfDebug", properties.SelfDebug ? "true" : "false");
                GetOrCreateChild(section, "WindowsEventLogging").SetAttribute("sourcename", properties.EventSource);

                XmlElement diagnosticRoutes = GetOrCreateChild(section, "Routes");
                XmlElement auditRoutes = GetOrCreateChild(section, "AuditRoutes");
                // RemoveAll also drops any attributes on the two collection elements. The routes
                // are then rebuilt in the frame's order, and any source other than Audit goes
                // under Routes.
                diagnosticRoutes.RemoveAll();
                auditRoutes.RemoveAll();
                foreach (LoggingRoute route in _routesFrame.GetRouteConfiguration())
                {
                    XmlElement collection = route.Source == LoggingRoute.SourceType.Audit ? auditRoutes : diagnosticRoutes;
                    XmlElement routeElement = doc.CreateElement("Route");
                    routeElement.SetAttribute("name", route.Name);
                    foreach (KeyValuePair<string, string> pair in route.Pairs)
                    {
                        XmlElement add = doc.CreateElement("add");
                        add.SetAttribute("key", pair.Key);
                        add.SetAttribute("value", pair.Value);
                        routeElement.AppendChild(add);
                    }
                    collection.AppendChild(routeElement);
                }

                doc.Save(_webConfigPath);
                btnSave.Enabled = false;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_SAVE_CONFIG"), Localize.GetString("STR_RC_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static XmlElement GetOrCreateChild(XmlElement parent, string name)
        {
            // Returns the first child with that name, or appends a new empty one at the end of the
            // parent.
            XmlElement child = parent.SelectSingleNode(name) as XmlElement;
            if (child == null)
            {
                child = parent.OwnerDocument.CreateElement(name);
                parent.AppendChild(child);
            }
            return child;
        }
    }
}
