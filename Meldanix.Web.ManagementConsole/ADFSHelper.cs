using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;

using System.Xml.Schema;
using Meldanix.Logging;


namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// This class handles the replacing of necessary configuration options in the given configuration's
    /// web.config file as it pertains to ADFS.
    /// </summary>
    public class ADFSHelper
    {
       

        /// <summary>
        /// This function enables ADFS by uncommenting the corrects nodes and setting the correct attributes within the configurations Web.Config.
        /// </summary>
        /// <param name="configuration">The configuration to setup ADFS for</param>
        public static void SetupADFSNodes(ApplicationConfiguration configuration)
        {
            // Any failure is logged and shown to the user, never rethrown. Save is the last step
            // in the try, so the file is written only when every edit has succeeded.
            try
            {
                //first, load the webConfig into an xmlDoc
                XmlDocument doc = new XmlDocument();
                // The reader is disposed before Save at the end writes back to the same path.
                using (XmlReader reader = XmlReader.Create(configuration.WebConfigPath))
                {
                    doc.Load(reader);
                }

                //now, decide whether to update the webserver node or the appserver node
                 if (configuration.ConfigType == ConfigurationType.WebServer)
                {
                    setupWebServer(doc,  configuration);
                }
                else if (configuration.ConfigType == ConfigurationType.ApplicationServer)
                {
                    setupAppServer(doc, configuration);
                }
                 // This also runs for types that are neither web nor application server. In that
                 // case the document is written back without edits.
                 doc.Save(configuration.WebConfigPath);
            }
            catch (XPathException ex)
            {
                // SelectSingleNode throws XPathException for a path expression it cannot parse.
                // The user is shown the app-settings message for that case.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                MessageBox.Show(Localize.GetString("STR_RC_UNABLE_TO_FIND_APPSETTINGS"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // This catches every other failure. A parent node missing from the file surfaces
                // here as a NullReferenceException from the helpers below.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_SAVING_WEB_CONFIG"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// This function uncomments the needed nodes in the application server's web.config file to support ADFS
        /// </summary>
        /// <param name="doc">the loaded xml document for the application server's web.config</param>
        /// <param name="configuration">The application servers's application configuration</param>
        private static void setupAppServer(XmlDocument doc, ApplicationConfiguration configuration)
        {
            // Contains is a substring test, so this call also uncomments any comment that mentions
            // system.identityModel.services. The next call then finds nothing left to uncomment
            // and changes nothing.
            uncommentNode(doc, "configuration/configSections", "system.identityModel");
            uncommentNode(doc, "configuration/configSections", "system.identityModel.services");
            updateNode(doc, "configuration/system.web/httpRuntime", "requestValidationMode", "2.0");
            updateNode(doc, "configuration/Meldanix.Authentication/adfs", "enabled", "True");
            // The leading "<" restricts the match to comments holding the opening tag of the
            // section itself. Only direct children of the root are searched.
            uncommentNode(doc, "configuration", "<system.identityModel>");
            uncommentNode(doc, "configuration", "<system.identityModel.services>");

            // With a null document, only the IIS settings are changed. The web.config
            // authorization rules are left as they are.
            AuthenticationHelper.SetAuthorizationToDeny(configuration, null);
        }


        /// <summary>
        /// This function uncomments the needed nodes in the web servers's web.config file to support ADFS
        /// </summary>
        /// <param name="doc">the loaded xml document for the web server's web.config</param>
        /// <param name="configuration">The web server's application configuration</param>
        private static void setupWebServer(XmlDocument doc, ApplicationConfiguration configuration)
        {
            // Setting mode to None turns off ASP.NET's own authentication on the web server. The
            // federation modules uncommented below take over sign-in.
            updateNode(doc, "configuration/system.web/authentication", "mode", "None");

            // The document is passed so the deny rule is written into this same document. That
            // document is saved by the caller.
            AuthenticationHelper.SetAuthorizationToDeny(configuration, doc);

            //uncomment nodes
            uncommentNode(doc, "configuration/system.web/webServices", "soapExtensionTypes");
            uncommentNode(doc, "configuration/system.webServer/modules", "WSFederationAuthenticationModule");
            uncommentNode(doc, "configuration/system.webServer/modules", "SessionAuthenticationModule");
            updateNode(doc, "configuration/Meldanix.Services.Client/ApplicationServer", "ServiceClientType", "SOAP");
            uncommentNode(doc, "configuration/configSections", "Meldanix.ADFS");
            uncommentNode(doc, "configuration/configSections", "system.identityModel");
            uncommentNode(doc, "configuration/configSections", "system.identityModel.services");
            updateAppSettingNode(doc, "EnableAutoLogin", "true");
            updateNode(doc, "configuration/Meldanix.Authentication/adfs", "enabled", "True");

            uncommentNode(doc, "configuration", "<system.identityModel>");
            uncommentNode(doc, "configuration", "<system.identityModel.services>");

        }



        /// <summary>
        /// This function uncomments the given node in the xml document, nested within the given parent node.  Note that this 
        /// function checks all of the child nodes and if the nodeToUncomment exists in that child node string then it is uncommented.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parentNode"></param>
        /// <param name="nodeToUncomment"></param>
        private static void uncommentNode(XmlDocument doc, String parentNode, String nodeToUncomment)
        {
            // A missing parent node makes node null, and the loop below then throws.
            XmlNode node = doc.SelectSingleNode(parentNode);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Comment && child.Value.Contains(nodeToUncomment))
                {
                    // The comment text must hold exactly one well-formed element, or ReadNode
                    // throws XmlException. A body without a leading "<" is wrapped, so "add
                    // key='a' /" becomes "<add key='a' />".
                    String value = child.Value.Trim();
                    //correct if needed
                    if (!value[0].Equals('<'))
                        value = "<" + value + ">";

                    //uncomment
                    XmlReader reader = XmlReader.Create(new StringReader(value));
                    // ReadNode creates the node owned by doc, which ReplaceChild requires.
                    XmlNode uncommentedNode = doc.ReadNode(reader);
                    child.ParentNode.ReplaceChild(uncommentedNode, child);
                }
            }

        }



        /// <summary>
        /// This function updates the value of the given attribute node.  if the attribute node does not exist, then the node is created.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nodeToUpdate"></param>
        /// <param name="attr"></param>
        /// <param name="newValue"></param>
        private static void updateNode(XmlDocument doc, String nodeToUpdate, String attr, String newValue)
        {
            // If the element is missing, node is null and the next line throws. The element is
            // never created, only its attribute.
            XmlNode node = doc.SelectSingleNode(nodeToUpdate);
            if (node.Attributes[attr] != null)
                node.Attributes[attr].Value = newValue;
            else // create the attribute
            {
                XmlAttribute xa = doc.CreateAttribute(attr);
                xa.Value = newValue;
                node.Attributes.Append(xa);
            }
        }



        /// <summary>
        /// This function updates the value for the specified key in the AppSettings node of the given web.config.
        /// Each key from the AppSettings node is traversed until the key name matches the parameter name.
        /// Then the corresponding value node is set to the value parameter.
        /// </summary>
        /// <param name="doc">XmlDocument containing this application's web.config file</param>
        /// <param name="key">key from the AppSettings node to be updated</param>
        /// <param name="newValue">New value for the specified key</param>
        private static void updateAppSettingNode(XmlDocument doc, String key, String newValue)
        {
            XmlNode nodeToUpdate = doc.SelectSingleNode("configuration/appSettings");
            foreach (XmlNode node in nodeToUpdate.ChildNodes)
            {
                // Comments and whitespace children have null Attributes, so they are skipped here.
                if (node.Attributes != null && node.Attributes["key"] != null && node.Attributes["key"].Value == key)
                { //found the key, now update the value
                    // The element must already carry a value attribute. If the key is absent,
                    // nothing is changed and no entry is added.
                    node.Attributes["value"].Value = newValue;
                    break; //we are done
                }
            }
        }
    }
}
