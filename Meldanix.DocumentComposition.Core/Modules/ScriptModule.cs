using System;
using System.Collections.Generic;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.DocumentComposition.Core.Scripting;
using Meldanix.Data;
using Environment = System.Environment;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

using StringUtils = Meldanix.StringUtils;
using Meldanix.DocumentComposition.Modules;

namespace Meldanix.DocumentComposition.Core.Modules
{
    /// <summary>
    /// Runs the script configured for a document composition template.
    /// </summary>
    public class ScriptModule : BaseModule, IScriptModule, IDisposable
    {
        /// <summary>
        /// Created only on the VBScript path of ExecuteScript and released in Dispose; it stays
        /// null for Unity scripts or when the script is refused.
        /// </summary>
        private ScriptControl _scriptControl;

        internal ScriptModule(
            ISession session,
            ILicenseManager licenseManager,
            DocumentRequestInfo requestInfo,
            PlaceholderDataList placeholderData)
            : base(session, licenseManager)
        {
            RequestInfo = requestInfo;
            Placeholders = placeholderData;
        }

        internal ScriptModule(
            ISession session,
            ILicenseManager licenseManager,
            DocumentRequestInfo requestInfo,
            PlaceholderDataList placeholderData,
            TemplateType templateType)
            : base(session, licenseManager, templateType)
        {
            RequestInfo = requestInfo;
            Placeholders = placeholderData;
        }

        public ScriptModule(ISession session, DocumentRequestInfo requestInfo, PlaceholderDataList placeholderData)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), requestInfo, placeholderData)
        {
        }

        public ScriptModule(ISession session, DocumentRequestInfo requestInfo, PlaceholderDataList placeholderData, TemplateType templateType)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), requestInfo, placeholderData, templateType)
        {
        }

        #region Properties

        private DocumentRequestInfo RequestInfo { get; }

        private PlaceholderDataList Placeholders { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a boolean value indicating whether the VBScript included in the given template is using any of 
        /// the Web Services Toolkit API properties included with OnBase 14 and OnBase 15.0 or not. If so,
        /// we are able to inform DM users that the script will not function properly if using the Web API for DM.
        /// </summary>
        /// <param name="session">The session that is used to interact with the Application Server.</param>
        /// <param name="scriptID">The ID of the script.</param>
        public static bool CheckWebServicesToolkitPresence(ISession session, long scriptID)
        {
            // The license is checked before the script is loaded, so an unlicensed session never
            // reads script text.
            Utility.CheckLicense(session);
            var script = VBScript.FromID(session.DataSourceName, scriptID);
            return isWebServicesToolkitScript(script.RawVBScript);
        }

        /// <summary>
        /// Returns a boolean value indicating whether the VBScript included in the given template is using any of 
        /// the DMCoreX API properties included with OnBase 18.
        /// </summary>
        /// <param name="session">The session that is used to interact with the Application Server.</param>
        /// <param name="scriptID">The ID of the script.</param>
        public static bool CheckDMCoreXAPIPresence(ISession session, long scriptID)
        {
            Utility.CheckLicense(session);
            var script = VBScript.FromID(session.DataSourceName, scriptID);
            return Utility.UsesDMCorexAPI(script.RawVBScript);
        }

        /// <summary>
        /// This will execute the script set in the destination property of the template info.
        /// </summary>
        public void ExecuteScript()
        {
            // Unity scripts run through the Unity script service and skip the 64-bit and
            // retired-API checks that apply to VBScript below.
            if (RequestInfo.TemplateInfo.IsUnityScript)
            {
                var descriptor = new DocCompTemplateEventScriptDescriptor(Session)
                {
                    TemplateID = RequestInfo.TemplateID,
                    Placeholders = Placeholders.ToElementList(),
                    SourceDocumentID = RequestInfo.DocID,
                    SourceWorkViewObjectID = RequestInfo.ObjectID,
                    SourceXml = RequestInfo.Xml,
                    PlaceholderGuid = RequestInfo.ID
                };

                UnityScriptServices.LegacyExecuteScript((Meldanix.Core.Session)Session, RequestInfo.TemplateInfo.ScriptID, descriptor);
                // The script works on copies of the placeholders in the descriptor, so its results
                // only reach Placeholders through this step.
                assignValuesFromProcessedPlaceholders(descriptor.Placeholders);
                return;
            }

            // The VBScript host is not supported in a 64-bit process, so the script is skipped
            // with an error log rather than an exception, and composition goes on.
            if (Environment.Is64BitProcess)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "The referenced Document Composition template contains a VBScript. VBScripts are not supported with 64-bit Application Servers.");
                return;
            }

            _scriptControl = new ScriptControl();

            // Using a valid var as the vbScript, verify that there are no calls to the Web Services Toolkit API properties available in OnBase,
            // which are SessionID, Factory, ServiceClient, and AuthenticationToken. These will be removed in OnBase 15 and replaced with API
            // coverage for the needed functionality.
            var script = VBScript.FromID(Session.DataSourceName, RequestInfo.TemplateInfo.ScriptID);
            // The retired-API checks run on the raw script text, before expansion, while the
            // expanded text is what gets run.
            if (Utility.UsesDMCorexAPI(script.RawVBScript))
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "The referenced Document Composition template contains a configured script that may reference the DMCoreX API. If it does, the script will no longer function. Please contact your first line of support for more information.");
                return;
            }

            if (isWebServicesToolkitScript(script.RawVBScript))
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "The configured script will not be run as it references at least one of the following properties: SessionID, Factory, ServiceClient, AuthenticationToken, which are a part of the Web Services Toolkit that has been depreciated in OnBase 15");
                return;
            }

            var scripter = new TemplateScripter(RequestInfo, Placeholders, Session);
            // Reset clears objects and code from any earlier run, and AllowUI is turned off so the
            // script cannot show dialogs on the server.
            _scriptControl.Reset();
            _scriptControl.AllowUI = false;
            // The script reaches the request and placeholders only through the object named
            // "TemplateAccess"; renaming it breaks existing scripts.
            _scriptControl.AddObject("TemplateAccess", scripter, false);
            _scriptControl.Run("Main", script.ExpandedVBScript);
        }

        private void assignValuesFromProcessedPlaceholders(IEnumerable<Element> processedPlaceholders)
        {
            // Each returned element must carry "ID" and "Value"; the ID is matched to a
            // placeholder's PlaceholderID. If no placeholder matches, Find returns nothing and
            // setting Value throws.
            processedPlaceholders.SafeForEach(pp => Placeholders.Find(p => p.PlaceholderID == Convert.ToInt64(pp["ID"])).Value = pp["Value"]);
        }

        private static bool isWebServicesToolkitScript(string vbScript)
        {
            // This is a plain substring test without case sensitivity, so any script containing
            // one of these words anywhere, even in a comment or a longer name such as "MyFactory",
            // is refused.
            return StringUtils.Contains(vbScript, "SessionID", StringComparison.InvariantCultureIgnoreCase)
                || StringUtils.Contains(vbScript, "Factory", StringComparison.InvariantCultureIgnoreCase)
                || StringUtils.Contains(vbScript, "ServiceClient", StringComparison.InvariantCultureIgnoreCase)
                || StringUtils.Contains(vbScript, "AuthenticationToken", StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        #region IDisposable Members

        private bool _isDiposed;

        /// <summary>
        /// Releases the script control held by this module.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the script control held by this module.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls to Dispose return here, so the script control is released only once.
            if (_isDiposed)
                return;

            if (disposing)
            {
                if (_scriptControl != null)
                {
                    _scriptControl.Dispose();
                    _scriptControl = null;
                }
            }
            _isDiposed = true;
        }
        #endregion
    }
}
