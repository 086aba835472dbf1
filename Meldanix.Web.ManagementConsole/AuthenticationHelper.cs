using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Web.Administration;

using Application = Microsoft.Web.Administration.Application;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// This class contains the common ways in which the management console
    /// configures web.config for authentication, both for Optimized Windows
    /// Authentication and AD FS.
    /// </summary>
    public class AuthenticationHelper : IDisposable
    {
        /// <summary>
        /// This field is shared by all callers and is replaced on every IIS lookup. Disposing any
        /// instance releases the one currently held.
        /// </summary>
        private static Microsoft.Web.Administration.ServerManager serverManager;

        // The list and Administration Server login pages (for modifying authorization)
        private static readonly string[] _webSrvloginPages = new string[]
        {
            "AccLogin.aspx",
            "AccSSOLoginPage.aspx",
            "Apps",
            "AuthOptServicePipeline.ashx",
            "AuthService.asmx",
            @"Diagnostics/Diagnostics.aspx",
            "DKTReader.aspx",
            @"DocPop/Correction.aspx",
            @"DocPop/DocPop.aspx",
            @"DocPop/DocPopURLCreator.aspx",
            @"DocPop/FormPop.aspx",
            @"DocPop/PDFPop.aspx",
            @"DocPop/ReindexPop.aspx",
            @"FolderPop/FolderPop.aspx",
            @"FolderPop/FolderPopURLCreator.aspx",
            "Login.aspx",
            "LoginFormProc.aspx",
            "RecoverAppServerSession.aspx",
            "SharePointPortal.aspx",
            "UnityForm.aspx",
            @"Workflow/WFLogin.aspx",
            @"WorkView/FilterPop.aspx",
            @"WorkView/FilterPopURLCreator.aspx",
            @"WorkView/ObjectPop.aspx"
        };

        /// <summary>
        /// The application server gateway uses this same list.
        /// </summary>
        private static readonly string[] _appSrvEndPoints = new string[]
        {
            "AuthService.asmx",
            "AuthOptServicePipeline.ashx"
        };

        private delegate void UpdateAuthorizationOnLocationDelegate(XmlDocument webCfg, String path);

        /// <summary>
        /// Method to implement the disposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up all the resources that we created.
        /// </summary>
        /// <param name="disposing">true if disposing; false if not.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (serverManager != null)
                {
                    serverManager.Dispose();
                    serverManager = null;
                }

            }
        }

        /// <summary>
        /// This function checks to see if Windows Authentication (Optimized
        /// or Standard) can be set for the given configuration.
        /// 
        /// Returns true if we can set the authentication for the given config
        /// Return false if we cannot set the authentication for the given config
        /// </summary>
        public static Boolean CanSetWindowsAuthentication(ApplicationConfiguration appConfig)
        {
            // can always launch in EnableMode
            var retVal = (appConfig.ConfigType != ConfigurationType.WebServer &&
                appConfig.ConfigType != ConfigurationType.ApplicationServer);

            // If we are the ApplicationServerGateway then we can set the Windows Authentication.
            if (appConfig.ConfigType == ConfigurationType.ApplicationServerGateway)
                retVal = true;
            // The result is true for every configuration type except WebServer and
            // ApplicationServer.
            return retVal;
        }

        /// <summary>
        /// This function only determines if the authentication settings for the WebServer
        /// or AppServer are optimized.  If the authentication settings are optimized then return true,
        /// otherwise false. Note that it is only for a web server or application server
        /// Checked items include the following: WindowsAuthentication = true, AppPoolCredentials = True
        /// KernelMode = True, AnonymousAuthentication = True, web.config (anonymous ACL on the login pages)
        /// </summary>
        /// <param name="appConfig">This application's configuration</param>
        public static Boolean IsWindowsAuthenticationOptimized(ApplicationConfiguration appConfig)
        {
            // Any failure reports false: no matching IIS application, an unreadable file, or a bad
            // path expression.
            Boolean isOptimized = false;

             try {
                // This returns null when no application matches, and the property read below then
                // throws into the catch.
                Application application = getIisApplication(appConfig.Name);

                bool winAuth = application.WindowsAuthentication;
                bool anonAllowed = application.AnonymousAuthentication;
                //required for SSPI
                bool kernel = application.KernelMode;
                //needed for FORMs to SSPI transition
                bool appPoolCredentials = application.AppPoolCredentials;

                // Check for configuration settings
                XmlDocument webCfg = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(appConfig.WebConfigPath))
                {
                    webCfg.Load(reader);
                }

                // Check that the anonymous authorization is set correctly
                bool anonDeniedOnLoginPages = true;

                // For types other than web server, application server or gateway, the list is
                // null. The result then rests only on the four IIS flags.
                string[] pageList = getEndPointsForConfigType(appConfig.ConfigType);

                if (pageList != null)
                {
                    //check to see if each page in the pagelist has authorizationr settings which allow anonymous
                    foreach (String endPointAddress in pageList)
                    {
                        // The endpoint path is placed unescaped inside quotes, so entries in the
                        // lists must not contain an apostrophe.
                        XmlNode appSettings = webCfg.DocumentElement.SelectSingleNode("location[@path='" + endPointAddress + "']");
                        if (appSettings != null)
                        {
                            // Only the IIS rule in system.webServer is checked. The system.web
                            // rule written alongside it is not.
                            XmlNode denyNode = appSettings.SelectSingleNode("system.webServer/security/authorization/add[@accessType='Deny'][@users='?']");

                            if (denyNode == null)
                            {
                                anonDeniedOnLoginPages = false;
                                break;
                            }
                        }
                        else
                        {
                            anonDeniedOnLoginPages = false;
                            break;
                        }
                    }
                }
                //finally, set the optimized state based on SSPI settings and ACLs on login pages
                isOptimized = winAuth && anonAllowed && anonDeniedOnLoginPages && kernel & appPoolCredentials;
            }
            catch
            {
                isOptimized = false;
            }
            return isOptimized;
        }

        /// <summary>
        /// This function enables the windows authentication
        /// </summary>
        /// <param name="appConfig">This application's configuration</param>
        public static void EnableWindowsAuthentication(ApplicationConfiguration appConfig)
        {
            // Nothing is caught in this method. An unknown application name throws from the
            // property set below.
            Application application = getIisApplication(appConfig.Name);

            application.WindowsAuthentication = true;
            application.AppPoolCredentials = true;
            application.KernelMode = true;
            application.AnonymousAuthentication = true;

            string[] anonDeniedEndpoints = getEndPointsForConfigType(appConfig.ConfigType);

            if (anonDeniedEndpoints != null && anonDeniedEndpoints.Length > 0)
            {
                // Passing false writes deny rules for anonymous users on every endpoint in the
                // list.
                updateAuthorizationOnLoginPages(appConfig, anonDeniedEndpoints, false);
            }
        }

        /// <summary>
        /// This function disables the windows authentication
        /// </summary>
        /// <param name="appConfig">This application's configuration</param>
        public static void DisableWindowsAuthentication(ApplicationConfiguration appConfig)
        {
            Application application = getIisApplication(appConfig.Name);
            application.WindowsAuthentication = false;
            application.AnonymousAuthentication = true;

            //if needed, update the authorization node for login pages
            //to allow the anonymous access
            string[] anonDeniedEndpoints = getEndPointsForConfigType(appConfig.ConfigType);

            if (anonDeniedEndpoints != null && anonDeniedEndpoints.Length > 0)
            {
                // Passing true turns the endpoint rules back to allowing anonymous users.
                updateAuthorizationOnLoginPages(appConfig, anonDeniedEndpoints, true);
            }
        }

        /// <summary>
        /// This function sets the anonymous authorization to Deny in general for the application.  (As we wish to deny then
        /// allow particular endpoints.
        /// </summary>
        /// <param name="appConfig">This application's configuration</param>
        public static void SetAuthorizationToDeny(ApplicationConfiguration appConfig, XmlDocument doc)
        {
            Application application = getIisApplication(appConfig.Name);
            application.WindowsAuthentication = false;
            application.AnonymousAuthentication = true;

            if (doc != null) //set the value in the config file as well
            {
                // The indent counts 2, 3 and 4 match the nesting depth, so appended elements line
                // up with the existing layout.
                XmlNode systemWeb = getOrCreateNode(doc.DocumentElement, "system.web", 2);
                XmlNode authorization = getOrCreateNode(systemWeb, "authorization", 3);
                // RemoveAll drops every existing allow or deny rule and also the element's
                // attributes. Only the single deny-anonymous rule remains.
                authorization.RemoveAll();
                getOrCreateNode(authorization, "deny", 4, true, "users", "?");
            }
        }

        /// <summary>
        /// Depending on the configuration type, returns a list of endpoints which must be accessed anonymously
        /// These will then had an authorization node added to the webconfig for each endpoint which
        /// denies anonymous.  This will enable optimized authentication by securing the end point, but reverting
        /// back to windows to login.
        /// </summary>
        /// <param name="type">The application's configuration type</param>
        /// <returns>An array of endpoints for the given configuration type (null if the type is neither web or app server)</returns>
        private static string[] getEndPointsForConfigType(ConfigurationType type)
        {
            string[] pageList = null;

            if (type == ConfigurationType.WebServer)
            {
                pageList = _webSrvloginPages;
            }
            else if (type == ConfigurationType.ApplicationServer || type == ConfigurationType.ApplicationServerGateway)
            {
                pageList = _appSrvEndPoints;
            }

            return pageList;
        }

        /// <summary>
        /// Updates the web.config to correctly authorize anonymous users for login pages if this is a web server
        /// </summary>
        /// <param name="config">The application's configuration</param>
        /// <param name="pageList">The list of pages/end-points to update</param>
        /// <param name="allowAnonymous">optimized = true, this flag signals whether or not the pages/end-points
        ///              should allow anonymous logins or deny anonymous access.  Therefore, if Optimized windows
        ///              authentication is being set, set this flag to false.  If standard windows authentication is
        ///              being set, set this flag to true.</param>
        private static void updateAuthorizationOnLoginPages(ApplicationConfiguration config, string[] pageList, Boolean allowAnonymous)
        {

            try
            {
                 // All endpoints are edited in memory and written in one Save. A failure part way
                 // leaves the file untouched.
                 XmlDocument doc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(config.WebConfigPath))
                {
                    doc.Load(reader);
                }


                foreach (String endPointAddress in pageList)
                {
                    // Each endpoint gets both the IIS rule and the ASP.NET rule, so the two layers
                    // agree.
                    updateAnonymousSystemWebServer(doc, endPointAddress, allowAnonymous);
                    updateAnonymousSystemWeb(doc, endPointAddress, allowAnonymous, config.ConfigType);
                }

                doc.Save(config.WebConfigPath);
            }
            catch
            {
                // The exception is not logged here and does not reach the caller.
                MessageBox.Show(Localize.GetString("STR_RC_ERROR_SAVING_WEB_CONFIG"), Localize.GetString("STR_RC_UNABLE_TO_EDIT_WEB_CONFIG"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void updateAnonymousSystemWebServer(XmlDocument webCfg, String path, Boolean allowAnonymous)
        {
            // An existing location with this exact path is reused. Otherwise a new one is appended
            // under the root.
            XmlNode location = getOrCreateNode(webCfg.DocumentElement, "location", 1, true, "path", path);
            XmlNode systemWebS = getOrCreateNode(location, "system.webServer", 2);
            XmlNode security = getOrCreateNode(systemWebS, "security", 3);
            XmlNode authorization = getOrCreateNode(security, "authorization", 4);

            //determine the value for the existing authentication rule
            String matchRuleValue = (allowAnonymous) ? "Deny" : "Allow";
            String newRuleValue = (allowAnonymous) ? "Allow" : "Deny";

            //determine if the rule has already been created
            XmlNode rule = getOrCreateNode(authorization, "add", 0, false, "accessType", matchRuleValue, "users", "?");
            if (rule != null)
            {
                //update the value to the correct rule
                rule.Attributes["accessType"].Value = newRuleValue;
            }
            else
            { //we create the value because it is not present
                //create the value
                getOrCreateNode(authorization, "add", 5, true, "accessType", newRuleValue, "users", "?");
            }

        }

        /// <summary>
        /// Unlike the IIS rule, the ASP.NET rule is rebuilt from empty on each call.
        /// </summary>
        private static void updateAnonymousSystemWeb(XmlDocument webCfg, String path, Boolean allowAnonymous, ConfigurationType configType)
        {
            XmlNode location = getOrCreateNode(webCfg.DocumentElement, "location", 1, true, "path", path);
            XmlNode systemWeb = getOrCreateNode(location, "system.web", 2);
            XmlNode authorization = getOrCreateNode(systemWeb, "authorization", 3);


            //make sure the authorization node is empty
            authorization.RemoveAll();
            if (allowAnonymous)
            {
                getOrCreateNode(authorization, "allow", 4, true, "users", "?");
            }
            else
            {
                getOrCreateNode(authorization, "deny", 4, true, "users", "?");
            }
            // only add the identity node for web servers
            if (configType != ConfigurationType.ApplicationServer)
            {
                getOrCreateNode(systemWeb, "identity", 3, true, "impersonate", "true");
            }
        }


        /// <summary>
        /// Gets a node if it is present, or creates a new one and attaches it to the indicated parent node.
        /// </summary>
        private static XmlNode getOrCreateNode(XmlNode parentNode, String name, int indentCount = 0, bool createIfNotFound = true, String attrName = null, String attrValue = null, String attrName2 = null, String attrValue2 = null)
        {
            // This returns null for a detached node or a document node. Callers further down then
            // throw on the null.
            if (parentNode == null || parentNode.OwnerDocument == null)
            {
                return null;
            }

            // Build the xpath - add attrName/attrValue if they were passed in
            string xPath;
            if (string.IsNullOrEmpty(attrName))
            {
                xPath = name;
            }
            else if (string.IsNullOrEmpty(attrName2))
            {
                // Attribute values go in unescaped. For example, name "location" with path
                // "DocPop/DocPop.aspx" gives location[@path='DocPop/DocPop.aspx'].
                xPath = string.Format("{0}[@{1}='{2}']", name, attrName, attrValue);
            }
            else
            {
                xPath = string.Format("{0}[@{1}='{2}'][@{3}='{4}']", name, attrName, attrValue, attrName2, attrValue2);
            }

            // Look for the node under the parent node.
            XmlNode node = parentNode.SelectSingleNode(xPath);
            if (node == null && createIfNotFound == true)
            {
                // The whitespace before the element is indented indentCount tabs. The whitespace
                // after is indented one fewer, so the parent's closing tag lines up. With
                // indentCount 3 this gives "\r\n\t\t\t" before and "\r\n\t\t" after. An
                // indentCount of 0 gives a bare newline after.
                XmlWhitespace newline = createWhitespace(parentNode, indentCount); parentNode.AppendChild(newline);
                //create the node
                node = parentNode.OwnerDocument.CreateElement(name);
                parentNode.AppendChild(node);

                // Add the attribute and value
                addAttribute(node, attrName, attrValue);
                addAttribute(node, attrName2, attrValue2); //if needed

                //add a newline after
                XmlWhitespace postLine = createWhitespace(parentNode, indentCount - 1);
                parentNode.AppendChild(postLine);
            }
            return node;
        }


        /// <summary>
        /// Creates a whitespace node with a new line, and indent count.
        /// </summary>
        private static XmlWhitespace createWhitespace(XmlNode parentNode, int indentCount)
        {
            StringBuilder tabString = new StringBuilder("\r\n");

            // A negative count appends no tabs.
            for (int i = 0; i < indentCount; i++)
            {
                tabString.Append("\t");
            }
            return parentNode.OwnerDocument.CreateWhitespace(tabString.ToString());
        }

        /// <summary>
        /// This function adds an attribute to the given xmlNode incase it is not already created
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        private static void addAttribute(XmlNode node, string attrName, string attrValue)
        {
            // Add the attribute and value
            if (!string.IsNullOrEmpty(attrName))
            {
                var newAttr = node.OwnerDocument.CreateAttribute(attrName);
                newAttr.Value = attrValue;
                // No check is made for an existing attribute of the same name. This is only called
                // on newly created elements.
                node.Attributes.Append(newAttr);
            }

        }

        /// <summary>
        /// This function gets the virtual folder of a given application from IIS and returns it
        /// </summary>
        /// <param name="virtualFolder">The virtual folder to look up</param>
        /// <returns>The Application instance with the specified virtual folder</returns>
        private static Application getIisApplication(string virtualFolder)
        {
            Application retVal = null;
            // A new ServerManager is created on every lookup and stored in the shared field.
            serverManager = new Microsoft.Web.Administration.ServerManager();
            SiteCollection siteCollection = serverManager.Sites;
            foreach (Site site in siteCollection)
            {
                // ApplicationCollection is simply a list of Application objects, which
                // relate more-or-less to the virtual directories on each site
                Microsoft.Web.Administration.ApplicationCollection appCollection = site.Applications;

                // Loop through each of the Application objects so we can find the right one
                foreach (Microsoft.Web.Administration.Application app in appCollection)
                {
                    // The main application will not have a name, so we check the location to see if it uses the root
                    foreach (Microsoft.Web.Administration.VirtualDirectory virtDir in app.VirtualDirectories)
                    {
                        // Find the name of the virtual directory (or app object)
                        string name = virtDir.Name;
                        // The comparison is case-insensitive. The loop keeps searching the
                        // remaining applications and sites, so the last match across all sites
                        // wins.
                        if (string.IsNullOrEmpty(name))
                            name = app.Name;

                        // Check to see if this is our application
                        if (string.Compare(name, virtualFolder, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            // The console's own Application wraps the match: it reads and commits
                            // the authentication settings of the site's location.
                            ServerManager consoleServerManager = new ServerManager();
                            retVal = new Application(consoleServerManager, app.Name, app.Path,
                                consoleServerManager.MicrosoftServerManager.Sites[site.Name].Id, site.Name);
                            break;
                        }
                    }
                }
            }
            return retVal;
        }
    }
}
