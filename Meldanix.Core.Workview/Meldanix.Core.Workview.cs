/*
 * Adapts older core services to callers that work with interfaces. Many members take sessions,
 * objects, descriptors or IDs as interfaces or plain objects, cast them to the concrete core
 * types, and forward to a static helper or to a service resolved from ServiceProvider. The larger
 * paths fill legacy eForms and designed forms from an object's mapped values, store report output
 * with keywords, and move script descriptor data into and out of Element property bags. Purging
 * runs through PurgeObjects or purgeObjectHistory, which feed each temp-table batch to
 * ExecuteTempTableQuery or deleteFromHistoryTable; these call getClassIDs, the side-table purges
 * and the history memo purge before the object rows are removed. Purge progress and cancellation
 * are shared through an item in the session cache, and the nested UnitySerializer turns objects
 * and attribute values into Elements and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Meldanix.Canvas.Automation;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.WorkView;
using Meldanix.Core;
using Meldanix.Core.Collaboration;
using Meldanix.Core.Distribution;
using Meldanix.Core.Forms;
using Meldanix.Core.FullText;
using Meldanix.Core.License;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Core.Workview;
using Meldanix.Core.Workview.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Integrations.LOBBroker.Common;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Providers;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Meldanix.Server.Workflow;
using Meldanix.Server.Workflow.CallWCFServiceHelpers;
using Meldanix.Services;
using static Meldanix.Services.Configuration;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Workview;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Unity;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Core.Mobile;
using Meldanix.WorkView.Core.Unity;
using Meldanix.WorkView.Core.Unity.ScriptDescriptors;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.InterfaceServices;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Unity;
using Meldanix.WorkView.XmlDataMapping;
using Microsoft.Extensions.DependencyInjection;
using DataAccessBase = Meldanix.WorkView.Core.DataAccess.DataAccessBase;
using IKeyword = Meldanix.Keywords.IKeyword;
using SessionLoggingType = Meldanix.WorkView.Fake.SessionLoggingType;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;
using AttributeType = Meldanix.WorkView.AttributeType;
using Guard = Meldanix.Common.Guard;
using Utility = Meldanix.Public.Utility;
using IAction = Meldanix.WorkView.IAction;
using DisplayDataContentType = Meldanix.WorkView.DisplayDataContentType;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Core.Workview
{
    public class LegacyWorkView : DataAccessBase, ILegacyWorkView
    {
        #region SessionDiagnosticsHelperWrapper class

        /// <summary>
        /// Lets code that expects the ISessionDiagnosticsHelper interface use a core
        /// SessionDiagnosticsHelper. Reads and writes pass through to the wrapped helper.
        /// LoggingType and GetHelper convert between the two SessionLoggingType enums with the
        /// outer class's private static converters, which this nested class can call because it is
        /// declared inside LegacyWorkView.
        /// </summary>
        private class SessionDiagnosticsHelperWrapper : ISessionDiagnosticsHelper
        {
            /// <summary>
            /// Set once by the constructor and never replaced. Every member dereferences it, so
            /// wrapping a null helper does not fail at construction; it fails later, with a
            /// NullReferenceException, on the first member call.
            /// </summary>
            private SessionDiagnosticsHelper _helper;

            public SessionDiagnosticsHelperWrapper(SessionDiagnosticsHelper helper)
            {
                _helper = helper;
            }

            public string DataSourceName
            {
                get { return _helper.DataSourceName; }
                // The setter writes straight into the wrapped helper, and the wrapper keeps no
                // copy of its own. Any other code holding that same core helper therefore sees the
                // new data source name as well.
                set { _helper.DataSourceName = value; }
            }

            public bool IncludeSensitiveLogging
            {
                get { return _helper.IncludeSensitiveLogging; }
            }

            public bool Logging
            {
                get { return _helper.Logging; }
            }

            public long LoggingLevel
            {
                get { return _helper.LoggingLevel; }
            }

            public SessionLoggingType LoggingType
            {
                // The core enum value is cast to the wrapper's enum on each read. The cast keeps
                // the numeric value, which is why both enums must line up, as the note on the
                // converters says.
                get { return ConvertCoreLogTypeToWVType(_helper.LoggingType); }
            }

            public long SecuredLoggingLevel
            {
                get { return _helper.SecuredLoggingLevel; }
            }

            public ISession Session
            {
                get { return _helper.Session; }
            }

            /// <summary>
            /// Returns the exception it logged, so a caller can write throw
            /// helper.LogException(ex). DocTypeAssociation_CreateEForm uses the same pattern with
            /// the core helper. The default minimum level of 1 matches the level those callers pass
            /// explicitly.
            /// </summary>
            public Exception LogException(Exception ex, long minLevel = 1L)
            {
                return _helper.LogException(ex, minLevel);
            }

            /// <summary>
            /// The message and its format arguments are forwarded untouched. The wrapper does no
            /// formatting of its own.
            /// </summary>
            public void WriteToAll(long minLevel, string message, params object[] parameters)
            {
                _helper.WriteToAll(minLevel, message, parameters);
            }

            /// <summary>
            /// The wrapper never invokes getmessage itself. The delegate is handed to the core
            /// helper unchanged, together with the minimum level.
            /// </summary>
            public void WriteToLog(long minlevel, Func<string> getmessage)
            {
                _helper.WriteToLog(minlevel, getmessage);
            }

            public void WriteToLog(long minlevel, Meldanix.WorkView.Fake.SessionDiagnosticsLogOptions options, Func<string> getmessage)
            {
                _helper.WriteToLog(minlevel, Core.OnDemandDiagnostics.SessionDiagnosticsLogOptions.Empty, getmessage);
            }

            public void WriteToLog(string message, params object[] parameters)
            {
                _helper.WriteToLog(message, parameters);
            }

            /// <summary>
            /// Builds a separate wrapper around a core helper fetched for the given session and
            /// logging type. The helper that this wrapper already holds plays no part in the
            /// result.
            /// </summary>
            public ISessionDiagnosticsHelper GetHelper(ISession session, SessionLoggingType loggingType)
            {
                return new SessionDiagnosticsHelperWrapper(SessionDiagnosticsHelper.GetHelper(session, ConvertWVLogTypeToCoreType(loggingType)));
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The class declares no instance fields, so construction sets nothing up. The state its
        /// members rely on lives in statics or in the session cache, or arrives through arguments,
        /// so any instance behaves the same as another.
        /// </summary>
        public LegacyWorkView()
        { }

        #endregion

        #region SessionDiagostics

        /// <summary>
        /// Each call wraps a new helper fetched for the session, after casting the logging type to
        /// the core enum. The overload below does the same, but looks the helper up by data source
        /// name instead of by session.
        /// </summary>
        public ISessionDiagnosticsHelper GetSessionDiagnosticsHelper(ISession session, SessionLoggingType loggingType)
        {
            return new SessionDiagnosticsHelperWrapper(SessionDiagnosticsHelper.GetHelper(session, LegacyWorkView.ConvertWVLogTypeToCoreType(loggingType)));
        }

        public ISessionDiagnosticsHelper GetSessionDiagnosticsHelper(string dataSourceName, SessionLoggingType loggingType)
        {
            return new SessionDiagnosticsHelperWrapper(SessionDiagnosticsHelper.GetHelper(dataSourceName, ConvertWVLogTypeToCoreType(loggingType)));
        }

        /// <summary>
        /// The caller info must be fetched first, because ShouldCheckForLogging is read right after
        /// this call.
        /// </summary>
        public bool GetShouldCheckForLogging()
        {
            SessionDiagnosticsHelper.GetCallerInfo(2); // ensures caller info gets fetched
            return SessionDiagnosticsHelper.ShouldCheckForLogging;
        }

        /// <summary>
        /// These two casts rely on both SessionLoggingType enums using the same numeric values.
        /// </summary>
        private static Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType ConvertWVLogTypeToCoreType(SessionLoggingType loggingType)
        {
            return (Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType)loggingType;
        }

        private static SessionLoggingType ConvertCoreLogTypeToWVType(Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType loggingType)
        {
            // For example, a core value whose number is 3 becomes the wrapper value numbered 3,
            // whatever its name. A number with no matching member still casts without error,
            // because an enum cast never checks that the member exists.
            return (SessionLoggingType)loggingType;
        }

        #endregion

        #region Misc

        /// <summary>
        /// The cached user info provider is resolved on every call and queried by data source and
        /// user name. Whether the answer is fresh or cached, and what an unknown name returns, are
        /// both decided by that provider.
        /// </summary>
        public IUserInfo GetUser(string dataSourceName, string username)
        {
            var provider = ServiceProvider.GetRequiredService<ICachedUserInfoProvider>();
            return provider.GetUserInfo(dataSourceName, username);
        }

        public bool SecurityResolver_IsFilterAttachedToAnAutoFillKeywordSet(string dataSourceName, IFilter filter)
        {
            // Walks every keyset of the data source in order and stops at the first autofill
            // keyset whose filter ID equals filter.ID. With no keysets, or no match, it returns
            // false. Because && short-circuits, filter.ID is read only once an autofill keyset is
            // reached, so a null filter throws only at that point.
            foreach (Keyset keyset in Keyset.GetKeysets(dataSourceName))
            {
                if (keyset.KeysetType == ExternalKeysetType.WorkviewAutoFill && keyset.WorkviewFilterID == filter.ID)
                {
                    return true;
                }
            }

            return false;
        }

        public string GetLocalizedAutoName(string dataSourceName, ConfigurationItemType itemType, long itemId, string fallbackValue)
        {
            // A localized item found for the item type and ID wins over the fallback, even when
            // its TranslatedValue is null or empty. The fallback is returned only when no
            // localized item exists at all.
            var localizedConfigItem = LocalizedConfigItem.GetLocalizedAutoName(dataSourceName, itemType, itemId);
            if (localizedConfigItem != null)
            {
                return localizedConfigItem.TranslatedValue;
            }

            return fallbackValue;
        }

        /// <summary>
        /// Returns only the associations the user can view. A designed-form association also needs
        /// its template to load under the current license. A legacy eForm association also needs
        /// the EFormLauncher privilege.
        /// </summary>
        public ICoreObjectList<IDocTypeAssociation> GetFormsForClass(ISession iSession, IClass cls)
        {
            // The direct cast throws InvalidCastException for any session that is not a core
            // Session, before any association is read.
            Session session = (Session)iSession;

            CoreObjectList<IDocTypeAssociation> results = new CoreObjectList<IDocTypeAssociation>();
            // One repository is created per call and shared by every designed-form template lookup
            // in the loop below.
            Common.Forms.IUnityFormRepository formRepository = new Core.Forms.FormTemplateRepository(session);

            // Associations are checked one at a time and kept in the order cls.Forms yields them.
            // A positive UnityFormTemplateId marks a designed-form association; zero or a negative
            // value sends it down the legacy eForm branch.
            foreach (Meldanix.WorkView.Core.DocTypeAssociation assoc in cls.Forms)
            {
                // this is a terrible way to do this, but at the time this was
                // written, a dta honestly had no indication as to whether or not
                // it was utilizing a unity form or a legacy eform
                if (assoc.UnityFormTemplateId > 0)
                {
                    // ft stays null when the license check throws, so the view check below skips
                    // that association instead of failing the whole list.
                    Common.Forms.UnityForm ft = null;
                    try
                    {
                        ft = formRepository.GetFormTemplateByID(assoc.UnityFormTemplateId);
                    }
                    catch (InvalidLicensingException)
                    {
                        // An unlicensed template is logged and then left out, not thrown, so the
                        // other associations can still be listed.
                        ErrorViewerWriter.WriteMessage(
                            "Unity Forms or Image Forms is not licensed for template with ID = {0} used in DocType association '{1}' (ID = {2}).",
                            assoc.UnityFormTemplateId, assoc.Name, assoc.ID);
                    }
                    // The view privilege is checked against the template's own object type, not
                    // against the association's DocTypeID. A null template drops the association,
                    // whether it came from the license catch or from the repository returning
                    // nothing.
                    if (ft != null && session.PrivilegeProvider.HasPrivilegeForDocumentType(ft.ObjectTypeID, DocumentPrivilege.View))
                    {
                        results.Add(assoc);
                    }
                }
                else
                {
                    // The launcher privilege is checked first, and short-circuit evaluation skips
                    // the document type check when it is missing. For example, a user with view
                    // rights on the document type but without the EFormLauncher privilege sees
                    // none of the legacy associations.
                    if (User.AccessPermissions(session, ClientPrivilege.EFormLauncher) && session.PrivilegeProvider.HasPrivilegeForDocumentType(assoc.DocTypeID, DocumentPrivilege.View))
                    {
                        results.Add(assoc);
                    }
                }
            }

            return results;
        }

        #endregion

        #region FullText

        public void FullText_Insert(string dataSourceName, object ftPendingItem)
        {
            // A fresh DatabaseContext is made for this single insert. The argument must be a
            // Core.FullText.FtPendingItem; any other type makes the cast throw
            // InvalidCastException before anything is written.
            DatabaseContext dbContext = new DatabaseContext(dataSourceName);
            dbContext.Insert<hspendingitems>(((Core.FullText.FtPendingItem)ftPendingItem).DataObject, false);
        }

        #endregion

        #region Product Licensing

        public bool LicenseManager_IsProductLicensed(string dataSourceName, ServerProductCode productCode)
        {
            // Looks up the data source's license manager on every call and only reports whether
            // the server product license is present. Nothing is acquired or consumed.
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(productCode);
        }

        #endregion

        #region FilterUserOverrideModel

        public ICoreObjectList<IFilterUserOverrideModel> ElementList_CreateUserOverridesFromXml(string xml)
        {
            // The XML is parsed into a new ElementList before any override model is built. XML
            // that the ElementList cannot read stops the call at that point.
            ElementList elementList = new Meldanix.Types.ElementList();
            elementList.ReadXml(xml);
            return FilterUserOverrideModel.CreateFromElementList(elementList);
        }

        public string ElementList_GetXmlString(IEnumerable<IFilterUserOverrideModel> models)
        {
            // The cast needs the sequence object itself to be typed over the concrete model class.
            // Interface covariance lets an IEnumerable of the concrete class pass as the interface
            // sequence, but not the reverse. So a List<IFilterUserOverrideModel> throws
            // InvalidCastException here even when every item in it is the concrete type.
            var element = FilterUserOverrideModel.CreateElementList((IEnumerable<Meldanix.Common.Core.WorkView.Models.FilterUserOverrideModel>)models);
            StringBuilder builder = new StringBuilder();
            // Leaving out the XML declaration returns only the element markup. That string can be
            // passed back to ElementList_CreateUserOverridesFromXml or embedded inside other XML.
            using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                element.WriteXml(writer);
            }

            // The builder is read only after the using block, because disposing the writer is what
            // flushes its buffered output into the builder.
            return builder.ToString();
        }

        #endregion

        #region DocTypeAssociation

        /// <summary>
        /// Builds post data from the object's mapped values and stores it as a new document.
        /// Returns the new document ID, or 0 and sets error when any keyword is invalid.
        /// </summary>
        public long DocTypeAssociation_CreateEForm(IDocTypeAssociation docTypeAssociation, ISession iSession, IObject wvObject, ref string error)
        {
            var session = iSession.BadCast();
            // Log entries and the thrown exception all go through this session's eForms
            // diagnostics channel. The level-1 calls mark the start and any failure, and the
            // level-2 calls carry per-value detail and the stored ID.
            var sdHelper = SessionDiagnosticsHelper.GetHelper(session, Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType.EForms);
            sdHelper.WriteToLog(1L,
                () => $"Creating eForm from DTA {docTypeAssociation.Name} (#{docTypeAssociation.ID}) - class {wvObject.Class.Name} (#{wvObject.ClassID}), object #{wvObject.ID}");
            DocumentType documentType = DocumentType.FromID(session, docTypeAssociation.DocTypeID);
            // A null document type is treated as the user lacking rights to it.
            if (documentType == null)
            {
                throw sdHelper.LogException(new ApplicationException($"The current user ({session.User.DisplayName}) does not have rights to the configured document type ({docTypeAssociation.DocTypeID})."), 1L);
            }
            PostData pd = new PostData();
            // Each mapped value becomes two post entries. For example, an entry named Amount with
            // value 12 adds OBKey_Amount_1 = 12 and OBDataset_Amount_1 = 12. The _1 suffix is the
            // same for every entry.
            foreach (EFormData data in docTypeAssociation.CreateEformData(session, wvObject))
            {
                // Each value is posted under both a keyword name and a dataset name.
                pd.Add($"OBKey_{data.Name}_1", data.Value);
                pd.Add($"OBDataset_{data.Name}_1", data.Value);
                sdHelper.WriteToLog(2L, () => $"Post Data: {data.Name} = {data.Value}");
            }

            // Every posted name is validated before anything is stored. A single invalid keyword
            // means no document is created: error is set, the message is logged, and the method
            // falls through to return 0. Callers must therefore check both the return value and
            // error.
            if (PostDataUtility.FindInvalidKeywords(pd, new FormFillerContext(session), true).Count > 0)
            {
                error = "The form being created has invalid keywords. Please verify your keyword/attribute mapping configuration.";
                // C# does not let a lambda capture a ref parameter, so the message is copied into
                // a local for the deferred log call.
                string errorMessage = error;
                sdHelper.WriteToLog(1L, () => errorMessage);
            }
            else
            {
                // The new document gets the association's document type. Only its file type
                // varies, as chosen below.
                DocumentStorageProperties properties = new DocumentStorageProperties();
                properties.DocumentProperties.DocumentType = documentType;
                // For these two file type IDs the document type's own file type is kept. All
                // others are stored as web forms.
                if (documentType.FileTypeID == 24L || documentType.FileTypeID == 27L)
                    properties.SystemProperties.FileType = documentType.FileType;
                else
                    properties.SystemProperties.FileType = FileType.FromID(session.DataSourceName, FileTypes.WebForms);
                StorageProvider sp = new StorageProvider(session);
                // PageData is disposable. The using block releases it once the store returns or
                // throws, and the new document ID is returned from inside the block.
                using (PageData ebisPageData = DocTypeAssociation_GetPageData(session.DataSourceName, pd))
                {
                    Document doc = sp.StoreNewDocument(ebisPageData, properties);
                    sdHelper.WriteToLog(2L, () => $"Stored document #{doc.ID}");
                    return doc.ID;
                }
            }
            // Reached only on the invalid-keyword path, because a successful store has already
            // returned the new ID.
            return 0;
        }

        /// <summary>
        /// With no post data, a minimal empty HTML page is stored so the document still has
        /// content.
        /// </summary>
        private static PageData DocTypeAssociation_GetPageData(string dataSourceName, PostData postData)
        {
            if (postData.IsEmpty)
            {
                // An empty post yields a page holding only an html element, stored with the htm
                // extension.
                return PageData.CreatePageDataOnBytes(UTF8Encoding.UTF8.GetBytes("<html></html>"), ExtensionString.htm);
            }
            return postData.CreatePageData(dataSourceName);
        }

        /// <summary>
        /// Fills a designed form from the object's mapped values and saves it. Returns the new
        /// document ID, or 0 with error set when saving fails. Throws if the template cannot be
        /// loaded.
        /// </summary>
        public long DocTypeAssociation_CreateUnityForm(IDocTypeAssociation docTypeAssociation, ISession iSession, IObject wvObject, ref string error)
        {
            var session = iSession.BadCast();
            var sdHelper = SessionDiagnosticsHelper.GetHelper(session, Meldanix.Common.Core.OnDemandDiagnostics.SessionLoggingType.EForms);
            sdHelper.WriteToLog(1L,
                () => $"Creating UnityForm from DTA {docTypeAssociation.Name} (#{docTypeAssociation.ID}) - class {wvObject.Class.Name} (#{wvObject.ClassID}), object #{wvObject.ID}");

            Common.Forms.IUnityFormRepository repo = new Core.Forms.FormTemplateRepository(session);
            // Unlike GetFormsForClass, this lookup does not catch InvalidLicensingException, so an
            // unlicensed template reaches the caller as that exception rather than as the null
            // check below.
            var template = repo.GetFormTemplateByID(docTypeAssociation.UnityFormTemplateId);
            if (template == null)
            {
                throw sdHelper.LogException(new ApplicationException(Strings.GetString("STR_UFORM_FORM_INACCESSIBLE_PARAM", docTypeAssociation.UnityFormTemplateId)), 1L);
            }

            // The instance and the adapter both come from the same template. Values are written
            // through the adapter, and the instance saves them at the end.
            var instance = FormInstance.CreateInstance(template);
            var adapter = repo.GetFormDataAdapter(template, false);
            // Maps a source parameter to its field. For example, a field with FieldSource 1 and
            // FieldSourceParameter "105" is stored under 105, and an EFormData entry whose ID is
            // 105 then fills that field.
            Dictionary<long, FormField> fieldIdMap = new Dictionary<long, FormField>();
            // Every field in the template is cast to DataFormField for the source check. A
            // template holding any other field type therefore throws InvalidCastException here,
            // before any value is set.
            foreach (FormField field in template.Fields)
            {
                // Only fields whose source is 1 are mapped, keyed by their numeric source
                // parameter. Two fields with the same parameter make Add throw, and a parameter
                // that is not a number makes the conversion throw.
                if (((DataFormField)field).FieldSource == 1L)
                {
                    fieldIdMap.Add(Convert.ToInt64(((DataFormField)field).FieldSourceParameter), field);
                }
            }
            foreach (EFormData data in docTypeAssociation.CreateEformData(session, wvObject))
            {
                FormField field = null;
                // Lookup is by the mapped entry's ID, not by its name. The name appears only in
                // the log message written when no field matches.
                if (!fieldIdMap.TryGetValue(data.ID, out field))
                {
                    // A value with no matching form field is logged and skipped rather than
                    // failing the form.
                    ErrorViewerWriter.WriteMessage("The configured keytype mapping contains a keyword ({0}) that is not associated to this form.", data.Name);
                    continue;
                }

                // The value object comes from the field itself, so its type fits the field. The
                // string is then read in keyword format before being handed to the adapter for
                // that field.
                var value = field.CreateValue();
                value.TrySetLocalizedValue(data.Value, ValueFormat.KeywordFormat);
                adapter.TrySetValue(field, value);
                sdHelper.WriteToLog(2L, () => $"Set data: {field.ID} = {value.Value}");
            }
            // The form is saved once, after every mapped value has been applied. Success returns
            // the new document ID. Failure leaves error holding the storage errors and returns 0.
            StoreFormResult result = instance.Save(true, adapter, repo);
            if (result.Success)
            {
                sdHelper.WriteToLog(2L, () => $"Stored document #{result.NewDocumentID}");
                return result.NewDocumentID;
            }
            error = result.GetStorageErrors;
            // Copied to a local for the same reason as in the eForm method: the log delegate
            // cannot capture the ref parameter.
            string errorMessage = error;
            sdHelper.WriteToLog(1L, () => errorMessage);
            return 0;
        }
        #endregion

        #region WorkView utilities

        public string WorkViewUtilities_EscapeDBNamePartsIfNecessary(string nameToCheck)
        {
            return Meldanix.Common.Core.WorkView.WorkViewUtilities.EscapeDBNamePartsIfNecessary(nameToCheck);
        }
        #endregion

        #region Config

        public string Config_WebServerBaseUrl
        {
            // Read from the shared services configuration on every access. Nothing is cached in
            // this class.
            get { return Meldanix.Services.Configuration.Config.WebServerBaseUrl; }
        }

        #endregion

        #region Module

        public List<long> Module_GetObjectIDsByValue(ISession session, IAttribute attribute, string userName, long maxResults)
        {
            // The session is converted with BadCast before the object service receives it.
            // maxResults is passed through for the service to apply.
            return ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IObjectService>().GetObjectIDsByValue(session.BadCast(), attribute, userName, maxResults);
        }

        /// <summary>
        /// Hooks the disconnect handler once per session. The cache entry marks that it is hooked,
        /// and it is removed on disconnect so the session can be hooked again.
        /// </summary>
        public void Module_EnsureSessionDisconnectEventIsRegistered(ISession session)
        {
            Session wvSession = session.BadCast();
            // This check covers sessions that BadCast cannot turn into a core Session. Such a
            // session gets an exception rather than silently staying unhooked.
            if (wvSession == null)
            {
                throw new ApplicationException("Invalid Core Session - SessionDisconnect event cannot be hooked.");
            }

            // The cache entry doubles as the hooked flag. Only the first call for a session finds
            // no entry, so repeated calls add the handler just once. The entry holds this
            // instance.
            if (!wvSession.Cache.ContainsKey(CacheKey.WVModule))
            {
                wvSession.Cache.AddItem(CacheKey.WVModule, this);
                // The handler is a static method, so the delegate built again at unhook time
                // compares equal to this one and removes it. Delegates compare equal by target and
                // method.
                wvSession.SessionDisconnected += new EventHandler<SessionDisconnectedEventArgs>(module_SessionDisconnected);
            }
        }

        private static void module_SessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            // Inactive workflow objects are cleaned up before the handler and the cache entry are
            // removed.
            ServiceProvider.GetRequiredService<IObjectServicePrivate>().CleanupInactiveWorkflowObjects(e.Session);
            // A static handler has no target, so this freshly built delegate matches the one added
            // at registration, and the -= really detaches it.
            e.Session.SessionDisconnected -= new EventHandler<SessionDisconnectedEventArgs>(module_SessionDisconnected);
            // Removing the entry lets a later call to
            // Module_EnsureSessionDisconnectEventIsRegistered hook the session again. The true
            // argument is the shouldDispose flag, as SessionCache_RemoveItem names it.
            e.Session.Cache.RemoveItem(CacheKey.WVModule, true);
        }

        #endregion

        #region Session

        public bool Session_Authentication_SignedProperties_ServiceLogin(ISession session)
        {
            Session s = session.BadCast();
            // Reads the ServiceLogin flag from the signed authentication properties of the core
            // session.
            return s.Authentication.SignedProperties.ServiceLogin;
        }
        #endregion

        #region Automation

        public string Automation_OpenWorkviewObjectByIdAction_GetUri(long clsID, long itemID)
        {
            // Each automation helper builds an action from its IDs or values and returns the
            // action's resolved URI. None of them touches a session or the database.
            OpenWorkviewObjectByIdAction action = new OpenWorkviewObjectByIdAction(clsID, itemID);
            return action.ResolveUri();
        }

        public string Automation_OpenWorkviewObjectByAttributeAction_GetUri(long clsID, string attrName, string attrValue)
        {
            OpenWorkviewObjectByAttributeAction action = new OpenWorkviewObjectByAttributeAction(clsID, attrName, attrValue);
            return action.ResolveUri();
        }

        public string Automation_OpenWorkviewFilterAction_GetUri(long filterID, string constraint)
        {
            OpenWorkviewFilterAction action = new OpenWorkviewFilterAction(filterID, constraint);
            return action.ResolveUri();
        }
        public string Automation_OpenWorkflowLifecycleAction_GetUri(long lcid, long queueid)
        {
            OpenWorkflowLifecycleAction action = new OpenWorkflowLifecycleAction(lcid, queueid);
            return action.ResolveUri();
        }

        public string Automation_ShowDocumentAction_GetUri(long docid)
        {
            // ShowDocumentAction takes the document ID through a property rather than through its
            // constructor.
            ShowDocumentAction action = new ShowDocumentAction()
            {
                DocId = docid
            };
            return action.ResolveUri();
        }



        #endregion

        #region Core Utility

        public object CoreUtility_GetTempFileStorage(ISession session)
        {
            // The as cast leaves null for a session of another type, and that null is passed
            // straight to GetTempFileStorage. Each call creates a new temp file and returns it as
            // object.
            return CoreUtility.GetTempFileStorage(session as Core.Session).CreateNewTempFile();
        }
        #endregion

        #region Workflow

        public IRelatedItemQueryOptions Workflow_CreateRelatedItemQueryOptions()
        {
            // Returns a new options object with default settings on each call, so callers can
            // change it without affecting anyone else.
            return new Meldanix.Workflow.Core.Portfolios.RelatedItemQueryOptions();
        }

        #endregion

        #region Document

        public object Document_GetMetadataValue(IDocument doc, string metaName)
        {
            // The as cast yields null for a document of another type, and the member call then
            // throws a NullReferenceException.
            return (doc as Document).GetMetadataValue(metaName);
        }
        #endregion

        #region ReportProcessor

        public IDocument ReportProcessor_PublishAsNew(IReportProcessor rptProcessor, IPageData data, IFileType fileType, IDocumentType documentType)
        {
            ISession session = rptProcessor.Session;

            DocumentStorageProperties documentProperties = new DocumentStorageProperties();
            // The as casts leave a null document type or file type when the arguments are other
            // implementations, and that null is stored in the properties as it is.
            documentProperties.DocumentProperties.DocumentType = documentType as DocumentType;
            documentProperties.SystemProperties.FileType = fileType as FileType;

            // Keywords are added before storing, so an unknown keyword type or a rejected value
            // throws before any document is created.
            addKeywords(rptProcessor, documentType, documentProperties);

            // The processor's session is cast with as, and the stored Document is returned through
            // its interface.
            return (new StorageProvider(session as Session)).StoreNewDocument(data as PageData, documentProperties);
        }

        /// <summary>
        /// The document is stored as a revision of previousDocument, and that same object is
        /// returned.
        /// </summary>
        public IDocument ReportProcessor_PublishAsRevision(IReportProcessor rptProcessor, IPageData data, IFileType fileType, IDocument previousDocument, IDocumentType documentType)
        {
            ISession session = rptProcessor.Session;

            DocumentStorageProperties documentProperties = new DocumentStorageProperties();
            // A revision sets the existing document instead of a document type. The documentType
            // argument is used here only for the keyword step.
            documentProperties.DocumentProperties.Document = previousDocument as Document;
            documentProperties.SystemProperties.FileType = fileType as FileType;

            addKeywords(rptProcessor, documentType, documentProperties);

            new StorageProvider(session as Session).StoreRevision(data as PageData, documentProperties);

            return previousDocument;
        }

        /// <summary>
        /// Turns the processor's keyword map into keywords on the stored document. An unknown
        /// keyword type name throws and stops the store. A date that does not parse is skipped
        /// without an error.
        /// </summary>
        private void addKeywords(IReportProcessor irptProcessor, IDocumentType documentType, DocumentStorageProperties properties)
        {
            // The processor must be the concrete ReportProcessor. For any other type the as cast
            // gives null, and reading Session on the next line throws NullReferenceException.
            Meldanix.WorkView.Core.ReportProcessor.ReportProcessor rptProcessor = irptProcessor as Meldanix.WorkView.Core.ReportProcessor.ReportProcessor;
            ISession session = rptProcessor.Session;
            ICoreProviderAccess providerAccess = rptProcessor.CoreProviderAccess;
            // Maps a keyword type name to the string value the report produced, for example
            // "Invoice Number" to "1001".
            Dictionary<string, string> keywordMap = rptProcessor.GetKeywordCollection();

            var typeInDocType = documentType.KeywordTypes;
            var typeProvider = providerAccess.KeywordTypeProvider;

            CoreObjectList<IKeyword> keys = new CoreObjectList<IKeyword>();
            // Keywords are built in the map's enumeration order. The first failure aborts the
            // whole store, and keywords already built for it are discarded with it.
            foreach (string k in keywordMap.Keys)
            {
                string v = keywordMap[k];

                // The keyword type list is fetched again and searched by name on every pass of the
                // loop.
                IKeywordType kType = providerAccess.KeywordTypeProvider.GetKeywordTypes(session.DataSourceName).Find(k);
                if (kType == null)
                {
                    // throwing exception. Written to error viewer and user may see it if they check events
                    string errMsg = Strings.GetString("STR_RC_WV_KWTYPE_NOT_FOUND_WHEN_STORE_DOC", k);
                    ErrorViewerWriter.WriteMessage(errMsg);
                    throw new Exception(errMsg);
                }

                if (kType.DataType == KeywordDataType.Date || kType.DataType == KeywordDataType.DateTime)
                {
                    // TryParse reads the string using the current culture, so the same text can
                    // parse differently, or not at all, under another culture setting. A value
                    // that fails to parse is skipped silently, and the document is stored without
                    // that keyword.
                    DateTime dt;
                    if (!DateTime.TryParse(v, out dt))
                        continue;
                    // Dates are normalized to year-month-day, with 24-hour time for date-time
                    // values, before the value is set.
                    if (kType.DataType == KeywordDataType.DateTime)
                    {
                        // HH gives hours from 00 to 23, so a time of 5:06 PM becomes 17:06:00 in
                        // the time part.
                        v = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    else
                    {
                        v = dt.ToString("yyyy-MM-dd");
                    }
                }

                // A new value object is created from the keyword type for each map entry.
                IKeywordValue kValue = Meldanix.Common.Core.KeywordValueUtility.CreateKeywordValue(session, (KeywordType)kType, null, 0);
                // RaiseExceptions makes a value the keyword type rejects throw instead of being
                // stored blank.
                kValue.TrySetNormalizedValue(v, FailureOptions.RaiseExceptions);
                IKeyword key = Meldanix.Common.Core.Keywords.Keyword.CreateNewKeyword(session, (KeywordType)kType, kValue);
                keys.Add(key);
            }
            // The keywords are copied into a KeywordList because the storage properties take that
            // concrete list. Each item is converted with an as cast on the way.
            KeywordList kWlist = new KeywordList();
            foreach (IKeyword key in keys)
            {
                kWlist.Add(key as Meldanix.Common.Core.Keywords.Keyword);
            }

            // This assignment replaces whatever keyword list the properties held before.
            properties.KeywordProperties.Keywords = kWlist;
        }

        #endregion

        #region Cache

        /// <summary>
        /// These helpers cast with "as", so a session that is not a Session fails with a
        /// NullReferenceException.
        /// </summary>
        public bool SessionCache_TryGetItem<T>(ISession session, long key, out T objout)
        {
            Session wsesssion = session as Session;
            // The long is cast straight to CacheKey. An enum cast never checks that a member
            // exists, so any number is accepted as a key.
            return wsesssion.Cache.TryGetItem((CacheKey)key, out objout);
        }
        public bool SessionCache_TryGetItem(ISession session, long key, out object objout)
        {
            Session wsesssion = session as Session;
            return wsesssion.Cache.TryGetItem((CacheKey)key, out objout);
        }

        /// <summary>
        /// Returns the cache's own result for the add. What it reports when the key already exists
        /// is decided by the cache.
        /// </summary>
        public bool SessionCache_AddItem(ISession session, long key, object obj)
        {
            Session wsesssion = session as Session;
            return wsesssion.Cache.AddItem((CacheKey)key, obj);
        }

        /// <summary>
        /// removeExisting is passed through unchanged. The cache uses it to decide whether an
        /// existing entry under the key gives way.
        /// </summary>
        public void SessionCache_AddItem(ISession session, long key, object obj, bool removeExisting)
        {
            Session wsesssion = session as Session;
            wsesssion.Cache.AddItem((CacheKey)key, obj, removeExisting);
        }

        /// <summary>
        /// Returns the removed item. shouldDispose tells the cache whether to dispose the item as
        /// it removes it.
        /// </summary>
        public object SessionCache_RemoveItem(ISession session, long key, bool shouldDispose)
        {
            Session wsesssion = session as Session;
            return wsesssion.Cache.RemoveItem((CacheKey)key, shouldDispose);
        }

        #endregion

        #region SessionStateService

        /// <summary>
        /// Returns the per-key hashtable held in the session's state map and creates it on first
        /// use. Callers get the cached instance itself, so changes they make persist in the
        /// session.
        /// </summary>
        public Hashtable SessionStateService_GetHashtable(ISession session, string cacheKey)
        {
            // The direct cast throws InvalidCastException for a session of another type.
            var cache = ((Session)session).Cache;
            var result = new Hashtable();
            // Get the CacheMap from the session cache
            if (cache.TryGetItem(CacheKey.WVMapClassIDToStateServiceCacheMap, out CacheMap cacheMap))
            {
                // On this path the out argument replaces the Hashtable created above. A key with
                // no table yet leaves null, and the lines that follow store a new table for it.
                cacheMap.TryGetValue(cacheKey, out result);
                if (result == null)
                {
                    result = new Hashtable();
                    // The new table is added to the shared map, so later calls with the same key
                    // get this exact instance.
                    cacheMap.TryAdd(cacheKey, result);
                }
            }
            else
            {
                // First use in this session: a new map holds the table and is stored in the
                // session cache. For example, two calls with key "A" return the same Hashtable,
                // and a later call with "B" adds a second table to that same map.
                cacheMap = new CacheMap();
                result = new Hashtable();
                cacheMap.Add(cacheKey, result);
                cache.AddItem(CacheKey.WVMapClassIDToStateServiceCacheMap, cacheMap);
            }
            return result;
        }

        public bool SessionStateService_TryAddItem<T>(ISession session, long key, Func<T> value, out T existingValue)
        {
            var cacheKey = (CacheKey)key;
            // The value factory is handed to the cache without being called here. existingValue
            // carries back whatever the cache already holds when it reports the key as present.
            return session.BadCast().Cache.TryAddItem(cacheKey, value, out existingValue);
        }

        #endregion

        #region Workflow Module

        public IReadOnlyDictionary<Meldanix.Workflow.ILifeCycle, LifeCycleAssociatedItemType> WorkflowModule_GetLifeCyclesForWorkItemTypeWithAssociations(ISession session, long classID)
        {
            // Always asks for lifecycles tied to the object work item type, with classID as the
            // item type ID. Only the session's data source name is used.
            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkItemService>()
                .GetLifeCyclesForWorkItemTypeWithAssociations(session.DataSourceName, WorkItemType.WorkViewObject, classID);
        }

        public bool WorkflowModule_RemoveDocumentFromLifeCycle(ISession session, IWorkItem item, ILifeCycle lifeCycle)
        {
            // Per the inline argument names, failures come back as a false return instead of an
            // exception, and mandatory queues are not overridden.
            return lifeCycle.RemoveItemFromLifeCycle(session, item, false /* throwOnError */, false /* overrideMandatoryQueue */);
        }

        public bool WorkflowModule_IsThereWFEventForItem(ISession session, long wfEventSource, long eventType, long ID)
        {
            // The long is cast to WorkflowEventSource without a range check. Only the data source
            // name is taken from the session.
            return Meldanix.Workflow.Core.Module.IsThereWFEventForItem(session.DataSourceName, (WorkflowEventSource)wfEventSource, eventType, ID);
        }

        public List<ExecutionResult> WorkflowModule_ExecuteSystemEventForSourceCategoryAndID(ISession session, IWorkItem item, TaskExecutorSettings settings, long wfEventSource, long eventType, long itemTypeID)
        {
            return Meldanix.Workflow.Core.Module.ExecuteSystemEventForSourceCategoryAndID(session, item, settings, (WorkflowEventSource)wfEventSource, eventType, itemTypeID);
        }
        #endregion

        #region WorkviewWorkItemQuery
        public string WorkviewWorkItemQuery_GetSQLForObjectIDsInWFQueue(ISession session, IQueue queue)
        {
            // Forwards to the workflow query builder. The SQL text it returns is not run here.
            return Core.Workview.Workflow.WorkviewWorkItemQuery.GetSQLForObjectIDsInWFQueue(session, queue);
        }

        #endregion
        #region WorkflowUtility

        /// <summary>
        /// Collects the documents a portfolio relation reaches from the object. Collection info
        /// that is not document collection info returns an empty list.
        /// </summary>
        public List<IWorkItem> WorkflowUtility_GetWorkItemCollectionForWorkflow(ISession session, IWorkItem source, object collectionInfo)
        {
            List<IWorkItem> collection = new List<IWorkItem>();

            // Any collectionInfo that is not DocumentCollectionInfo, including null, skips the
            // switch and returns the empty list.
            if (collectionInfo is DocumentCollectionInfo)
            {
                DocumentCollectionInfo documentCollectionInfo = collectionInfo as DocumentCollectionInfo;
                // The source must wrap an object. For another work item type the as cast gives
                // null, and reading Object throws.
                IObject wvObj = (source as IWorkViewWorkItem).Object;

                switch (documentCollectionInfo.RelationType)
                {
                    case PortfolioRelationType.AttributeToDocument:
                        // Only the first mapping is used. An attribute value that is empty, not a
                        // number, or 0 yields no document.
                        PortfolioRelationMapping mapping = documentCollectionInfo.PortfolioRelation.Mappings[0];
                        string attributeValue = wvObj.GetAttributeValueBy(mapping.TargetMappingValue, false);

                        long docId = 0;
                        if (!String.IsNullOrEmpty(attributeValue))
                        {
                            // TryParse leaves docId at 0 on failure, so "12a" yields no document.
                            // A parsed negative such as -5 also fails the docId > 0 test below.
                            long.TryParse(attributeValue, out docId);
                        }

                        if (docId > 0)
                        {
                            // A document that cannot be loaded comes back null and is left out of
                            // the collection.
                            Document doc = Document.FromID(session as Session, docId);

                            if (doc != null)
                            {
                                collection.Add(doc);
                            }
                        }

                        break;

                    case PortfolioRelationType.Documents:
                        // Every document linked to the object is loaded by its item number and
                        // added in the order the object lists them.
                        foreach (IObjectDocument objDoc in wvObj.Documents)
                        {
                            collection.Add(Document.FromID(session as Session, objDoc.ItemNum));
                        }

                        break;

                    case PortfolioRelationType.ContentList:
                        // Content lists are handled by workflow code and are never resolved here.
                        throw new Exception("Not implemented - should be handled inside local Workflow code - no Workview required.");

                    case PortfolioRelationType.Folder:
                        // The relation's target item type ID is used as the ID of the folder to
                        // find on the object.
                        long folderID = documentCollectionInfo.PortfolioRelation.TargetWorkItemItemTypeID;
                        // The folder's documents are resolved against this object, and each one is
                        // then reloaded as a full Document by its item number.
                        foreach (IObjectDocument objDoc in wvObj.Folders.Find(folderID).GetDocuments(session, wvObj))
                        {
                            collection.Add(Document.FromID(session as Session, objDoc.ItemNum));
                        }

                        break;
                }
            }

            return collection;
        }


        public Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults ReportProcessor_IteratePortfolioRelations_Setup(Meldanix.ISession session, string portfolioName, Meldanix.WorkView.IObject obj)
        {
            // Default query options are used. The portfolio relation is looked up by name in the
            // session's data source.
            var options = new RelatedItemQueryOptions();
            var portfolio = Meldanix.Workflow.Core.Portfolios.PortfolioRelation.GetAllPortfolioRelations(session.DataSourceName).Find(portfolioName);
            var service = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            var factory = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkflowUtilityFactory>();
            // The object is first wrapped as a work item, and the related-items query then runs
            // from it. An empty list is passed as the second argument.
            return service.CreateRelatedItemsQuery(session, portfolio, options)
                      .GetWorkItems(factory.WorkflowUtility.MakeWorkItem(session, obj), new List<IWorkItem>());
        }
        #endregion

        #region WorkViewWorkItemResultsUtils

        public void WorkViewWorkItem_WorkItemResultsUtils_PostLoad(ISession session, IPropertyContainer workItem, IDataReader reader, IQueue queue, bool retrieveassignments)
        {
            // Both overloads wrap the row source in a DataReaderAdapter, so one PostLoad serves
            // both a plain data reader and disposable results. The session is cast directly and
            // throws for other types.
            WorkItemResultsUtils.PostLoad((Session)session, workItem, new DataReaderAdapter(reader), queue, retrieveassignments);
        }

        public void WorkViewWorkItem_WorkItemResultsUtils_PostLoad(ISession session, IPropertyContainer workItem, IDisposableResults result, IQueue queue, bool retrieveassignments)
        {
            WorkItemResultsUtils.PostLoad((Session)session, workItem, new DataReaderAdapter(result), queue, retrieveassignments);
        }
        #endregion

        #region WorkflowUtility
        public List<long> WorkflowUtility_GetAllSystemTaskIDsForWorkview(ISession session)
        {
            // Reads the IDs from the data source cache instead of running a query of its own.
            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSourceCacheProvider>().GetDataSourceCache(session.DataSourceName)
                .GetWorkflowSystemTaskIDs();
        }

        /// <summary>
        /// Holds the last list loaded. Each load replaces it.
        /// </summary>
        private static List<long> _systemTaskIDList = null;

        /// <summary>
        /// Pairs a data-source loader with loadSystemTasksForSession as its load function.
        /// </summary>
        static DatasourceLoader<List<long>> loadSystemTaskIDs = new DatasourceLoader<List<long>>(loadSystemTasksForSession);

        private static List<long> loadSystemTasksForSession(string dataSourceName)
        {
            // A null data source name throws here, before the static list is touched.
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            // Each run replaces the shared static list with a new one. A list returned by an
            // earlier run is not changed afterwards.
            _systemTaskIDList = new List<long>();

            // Selects the task number and flags of tasks that use the object content type, have
            // system scope, and carry flags at or above the system value. The two columns come
            // back in that order.
            IQuery query = Select.Columns(tasklist.Columns.TASKLISTNUM, tasklist.Columns.FLAGS)
                           .From<tasklist>()
                           .Where.Column(tasklist.Columns.WFCONTENTTYPE).Equals.ConstantValue((int)WorkItemType.WorkViewObject)
                           .And.Column(tasklist.Columns.SCOPE).Equals.ConstantValue((int)TaskScope.System)
                           .And.Column(tasklist.Columns.FLAGS).GreaterThanEquals.ConstantValue((int)TaskFlags.System)
                           .EndQuery;

            Meldanix.WorkView.Core.DataAccess.GenericDataAccess dataAccess = new Meldanix.WorkView.Core.DataAccess.GenericDataAccess();
            DatabaseContext context = dataAccess.GetNewDatabaseContext(dataSourceName);
            using (IDisposableResults results = context.ExecuteDataReader(query))
            {
                while (results.MoveNext())
                {
                    // Column 0 is TASKLISTNUM and column 1 is FLAGS, matching the select order.
                    long taskID = Convert.ToInt64(results.DataRecord.GetValue(0));
                    long flags = Convert.ToInt64(results.DataRecord.GetValue(1));

                    // The query keeps flags at or above the system value, and this bit test then
                    // keeps only rows that have the system bit set.
                    if ((flags & ((int)TaskFlags.System)) != 0)
                    {
                        // For instance, if the system value were 4, flags 6 has bit 4 set and is
                        // kept. Flags 8 passes the query's >= test but has bit 4 clear, so it is
                        // dropped.
                        _systemTaskIDList.Add(taskID);
                    }
                }
            }

            // Returns the same list object that the static field now holds.
            return _systemTaskIDList;
        }
        #endregion

        #region Screen Action

        public ICoreObjectList<IScreenAction> ScreenAction_GetScreenActionsByAction(string DataSourceName, long actionID)
        {
            // The screen action provider is resolved on each call and looked up by action ID
            // within the named data source.
            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<IScreenActionProvider>().GetScreenActionsByActionID(DataSourceName, actionID);
        }

        #endregion

        #region KeywordType

        public IKeyword KeywordType_CreateKeyword(ISession session, IKeywordType keytypeOfNewKey)
        {
            // KeywordType here is the alias declared at the top of the file, which points to the
            // common core keyword type class.
            return KeywordType.CreateKeyword(session, keytypeOfNewKey);
        }
        #endregion

        #region Config

        public string Config_GetErpDateFormat()
        {
            // Read from the core Configuration class by its full name, not from the statically
            // imported services configuration.
            return Meldanix.WorkView.Core.Configuration.ERPDateFormat;
        }
        #endregion

        #region CacheKey

        public long CacheKey_WVmapClassIDToWFLifeCycles
        {
            get
            {
                // Exposes the enum member's numeric value, so callers that work with long keys can
                // pass it into the SessionCache methods, which cast it back to CacheKey.
                return (long)CacheKey.WVMapClassIDToWFLifeCycles;
            }
        }
        #endregion

        #region MobileComponentProp

        public IMobileComponentProp CreateMobileComponentProp(string dataSourceName, rmmobilecomponentprop dObj)
        {
            // The application provider is resolved here and handed to the new property object
            // along with the raw data row.
            return new MobileComponentProp(dataSourceName, dObj, ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>());
        }
        #endregion

        #region LOB
        public string Lob_ConvertObjectToXml(object obj, Type objType)
        {
            // Both conversions forward to the broker utilities. objType tells them which type to
            // write or read.
            return Meldanix.Integrations.LOBBroker.Utilities.ConvertObjectToXml(obj, objType);
        }

        public object Lob_ConvertXmlToObject(string xml, Type objType)
        {
            return Meldanix.Integrations.LOBBroker.Utilities.ConvertXmlToObject(xml, objType);
        }
        #endregion

        #region Wcf

        public NetworkCredential Wcf_GetNetworkCredential(string userName, string plainTextPassword)
        {
            // The credential is built by the WCF helper from the plain-text password. Nothing is
            // kept in this class.
            return WCFServiceHelper.CreateNetworkCredential(userName, plainTextPassword);
        }

        /// <summary>
        /// Invokes a WCF method described by methodXMLDoc and copies the result into a WorkView
        /// result. A custom endpoint address replaces the proxy's endpoint only when
        /// UseCustomEndPoint is set.
        /// </summary>
        public WVInvokeResult Wcf_Execute(XmlDocument methodXMLDoc, ServiceEndpoint endPoint, Assembly assembly,
            string serviceClient, IWcfServiceProperties serviceProperties)
        {
            // A new invoke helper, with a fresh trace, is built on each call from the proxy
            // assembly, the client type name and the endpoint.
            WCFServiceInvokeHelper invokeHelper = new WCFServiceInvokeHelper(new WorkViewWCFTrace(), assembly,
                serviceClient, endPoint);

            // Timeout and credentials are copied on every call, whatever UseCustomEndPoint says.
            invokeHelper.RequestTimeout = serviceProperties.RequestTimeout;
            invokeHelper.AuthCredentials = serviceProperties.AuthCredentials;

            if (serviceProperties.UseCustomEndPoint)
            {
                // The switch and the address are set together. When UseCustomEndPoint is false,
                // the helper keeps the endpoint that was passed to its constructor.
                invokeHelper.UseCustomEndPointAdress = true;
                invokeHelper.CustomEndPointAddress = serviceProperties.CustomEndPoint;
            }

            // The message size options are read from the same method XML that is invoked.
            var coreInvokeResult = invokeHelper.Invoke(methodXMLDoc, false, getInvokeOptions(methodXMLDoc));

            // Only these six fields are copied from the core result into the returned object.
            return new WVInvokeResult()
            {
                FaultException               = coreInvokeResult.FaultException,
                XmlMethod                    = coreInvokeResult.XmlMethod,
                Success                      = coreInvokeResult.Success,
                FaultExceptionDetailTypeName = coreInvokeResult.FaultExceptionDetailTypeName,
                MethodResult                 = coreInvokeResult.MethodResult,
                ParameterList                = coreInvokeResult.ParameterList
            };
        }

        private WCFServiceInvokeHelper.InvokeOptions getInvokeOptions(XmlDocument methodXMLDoc)
        {
            var options = new WCFServiceInvokeHelper.InvokeOptions();
            var wcfProps = new XmlMappingUtility.EmbeddedWcfProperties(methodXMLDoc);
            // The maximum received message size comes from properties embedded in the method XML.
            options.MaxReceivedMessageSize = wcfProps.ResolvedMaxReceivedMessageSize;
            return options;
        }

        public AssemblyAndEndPoints Wcf_GetProxyAssembly(string dataSourceName, IWcfServiceProperties properties)
        {
            // Proxy assemblies come from a per-data-source cache. A new trace object goes with
            // each request.
            var proxyCache = WCFServiceClientProxyCache.GetCache(dataSourceName);
            var trace      = new WorkViewWCFTrace();

            // MetadataProtocol is cast to the server's enum by numeric value, so the two protocol
            // enums must keep matching numbers.
            return proxyCache.GetProxyAssembly(
                trace, (Meldanix.Server.Workflow.CallWCFServiceHelpers.ServiceMetadataProtocol)properties.MetadataProtocol, properties.ServiceLocation, properties.AuthCredentials,
                properties.RequestTimeout);
        }

        #endregion

        #region Public Utility

        public byte[] Public_Utility_ReadFile(string filepath)
        {
            return Meldanix.Public.Utility.ReadFile(filepath);
        }

        #endregion

        #region UnityScriptServices

        public void UnityScriptServices_LegacyExecuteScript(ISession session, long operationId, object descriptor)
        {
            // Both casts are direct, so a session that is not a core Session, or a descriptor that
            // is not a CoreScriptDescriptor, throws InvalidCastException.
            UnityScriptServices.LegacyExecuteScript((Session)session, operationId, (CoreScriptDescriptor)descriptor);
        }

        #endregion

        #region DateTime

        public DateTime GetEpochToDateTime(long columnValue)
        {
            // Converts an epoch number to DateTime with the shared public utility. UnitySerializer
            // uses the same pair of conversions for dates.
            return Meldanix.Public.Utility.EpochToDateTime(columnValue);
        }

        #endregion

        #region UnitySerializer

        public object UnitySerializer_Serialize(IObject wvObject)
        {
            // These overloads forward to the nested UnitySerializer and return its Element or
            // ElementList as object.
            return LegacyWorkView.UnitySerializer.Serialize(wvObject);
        }

        public object UnitySerializer_Serialize(IObject wvObject, IEnumerable<IAttributeValue> attributeValues)
        {
            return LegacyWorkView.UnitySerializer.Serialize(wvObject, attributeValues);
        }

        public object UnitySerializer_Serialize(IEnumerable<IAttributeValue> attributeValueList)
        {
            return LegacyWorkView.UnitySerializer.Serialize(attributeValueList);
        }

        public object UnitySerializer_Serialize(IAttributeValue attrValue)
        {
            return LegacyWorkView.UnitySerializer.Serialize(attrValue);
        }

        public IAttributeValueList UnitySerializer_DeserializeAttributeValueList(ISession session, IClass wvClass, object elementList)
        {
            // The as cast gives null for anything that is not an ElementList, and that null is
            // passed on.
            return LegacyWorkView.UnitySerializer.DeserializeAttributeValueList(session, wvClass, elementList as ElementList);
        }

        #endregion

        #region WorkViewAfterExecuteFilterScriptDescriptor

        public void WorkViewAfterExecuteFilterScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            // Each descriptor has a method pair. GetParameters packs named values for the script,
            // and SetResults reads named results back onto the descriptor. The names form the
            // contract with scripts, so renaming one breaks any script that reads or returns it.
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewAfterExecuteFilterScriptDescriptor)descriptorObject;

            // The application is serialized with the common serializer, while objects in these
            // descriptor methods use the nested LegacyWorkView.UnitySerializer.
            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            parameters.SetParameter("Application", application);

            // Filter results go out under ClientFilterQueryResultItems, the same name that
            // SetResults reads back.
            parameters.SetParameter("ClientFilterQueryResultItems", FilterModel.CreateElement(descriptor.FilterResults));
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewAfterExecuteFilterScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            var results    = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;
            var descriptor = (WorkViewAfterExecuteFilterScriptDescriptor)descriptorObject;

            Element queryResultItems = null;

            // When the script returns no filter results element, AddedColumns and ModifiedCells
            // keep their previous values.
            if (results.TryGetResult("ClientFilterQueryResultItems", out queryResultItems))
            {
                // Both lists are read from the returned filter results element. Other properties
                // on it are ignored.
                descriptor.AddedColumns = AddedColumnElementWrapper.CreateFromElementList((ElementList)queryResultItems.GetProperty("AddedColumns"));
                // Both properties are cast to ElementList, so a returned value of any other type
                // makes the cast throw.
                descriptor.ModifiedCells = ModifiedCellElementWrapper.CreateFromElementList((ElementList)queryResultItems.GetProperty("ModifiedCells"));
            }
        }

        #endregion

        #region WorkViewBeforeDeleteObjectScriptDescriptor

        public void WorkViewBeforeDeleteObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewBeforeDeleteObjectScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            // The object to delete is serialized with the nested serializer, which includes its
            // attribute values.
            Element deleteObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("DeleteObject", deleteObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewBeforeDeleteObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            // The as cast gives null for another descriptor type. That null throws only if a
            // ScriptResult comes back.
            var descriptor = descriptorObject as WorkViewBeforeDeleteObjectScriptDescriptor;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                // CancelEvent and ReturnMessage are read through the Properties indexer here,
                // while some other SetResults methods use GetProperty.
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }
        }

        #endregion

        #region WorkViewBeforeExecuteFilterScriptDescriptor

        public void WorkViewBeforeExecuteFilterScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewBeforeExecuteFilterScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element filterQuery = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.FilterQuery);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("ClientFilterQuery", filterQuery);
            // DynamicConstraints is left out entirely when the descriptor has none, so scripts
            // must treat it as optional.
            if (descriptor.DynamicConstraints != null)
            {
                parameters.SetParameter("DynamicConstraints", Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Session, descriptor.DynamicConstraints));
            }
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        /// <summary>
        /// Each result is optional. Only the ones the script returned change the descriptor.
        /// </summary>
        public void WorkViewBeforeExecuteFilterScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewBeforeExecuteFilterScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.GetProperty("CancelEvent"));
                descriptor.ReturnMessage = Convert.ToString(scriptResult.GetProperty("ReturnMessage"));
            }

            //Constraints
            ElementList filterConstraints = null;
            if (results.TryGetResult("FilterConstraints", out filterConstraints))
            {
                // Returned constraints replace the descriptor's Constraints outright rather than
                // being merged with them.
                descriptor.Constraints = FilterConstraintElementWrapper.CreateFromElementList(filterConstraints);
            }

            //Sorts
            ElementList filterSorts = null;
            if (results.TryGetResult("FilterSorts", out filterSorts))
            {
                descriptor.Sorts = FilterSortElementWrapper.CreateFromElementList(filterSorts);
            }

            bool dynamicConstraintsCleared = false;
            // The local default of false reaches the descriptor only when the script actually
            // returned the flag.
            if (results.TryGetResult("DynamicConstraintsCleared", out dynamicConstraintsCleared))
            {
                descriptor.DynamicConstraintsCleared = dynamicConstraintsCleared;
            }
        }

        #endregion

        #region WorkViewBeforeOpenObjectScriptDescriptor

        /// <summary>
        /// Builds the script input, listing each view with its ID, name and any actions.
        /// </summary>
        public void WorkViewBeforeOpenObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewBeforeOpenObjectScriptDescriptor)descriptorObject;

            // The provider is resolved once and reused for every view.
            var provider = ServiceProvider.GetRequiredService<IActionProvider>();

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element openObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);

            ElementList serializedViews = new ElementList("Views");
            foreach (IView view in descriptor.Views)
            {
                Element viewElement = new Element("View");
                // Each view element carries the view's ID and display name.
                viewElement.Properties.Add("ID", view.ID);
                viewElement.Properties.Add("Name", view.DisplayName);

                // Actions
                ICoreObjectList<IAction> actions = provider.GetActions(descriptor.Session, descriptor.Object, descriptor.Screen);
                // A view with no actions gets no Actions property at all, not an empty list.
                if (actions.Count > 0)
                {
                    ElementList serializedActions = actions.ToElementList();
                    viewElement.Properties.Add("Actions", serializedActions);
                }

                serializedViews.Add(viewElement);
            }

            // Parameters are set only after every view is built. The script receives them under
            // these four names.
            parameters.SetParameter("Application", application);
            parameters.SetParameter("OpenObject", openObject);
            parameters.SetParameter("Views", serializedViews);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewBeforeOpenObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewBeforeOpenObjectScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            ElementList resultViews = null;

            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }

            // ResultViews changes only when the script returns Views. Otherwise it keeps its
            // value.
            if (results.TryGetResult("Views", out resultViews))
            {
                descriptor.ResultViews = ViewElementWrapper.CreateFromElementList(resultViews);
            }
        }

        #endregion

        #region WorkViewBeforeSaveObjectScriptDescriptor

        public void WorkViewBeforeSaveObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewBeforeSaveObjectScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element saveObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.SaveObject);
            // Stored and modified values are serialized separately and attached inside the
            // SaveObject element, not passed as parameters of their own.
            ElementList storedAttributeValues = LegacyWorkView.UnitySerializer.Serialize(descriptor.StoredAttributeValues);
            ElementList modifiedAttributeValues = LegacyWorkView.UnitySerializer.Serialize(descriptor.ModifiedAttributeValues);

            saveObject.Properties.Add("StoredAttributeValues", storedAttributeValues);
            saveObject.Properties.Add("ModifiedAttributeValues", modifiedAttributeValues);
            parameters.SetParameter("Application", application);
            parameters.SetParameter("SaveObject", saveObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }


        public void WorkViewBeforeSaveObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            var results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewBeforeSaveObjectScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }

            ElementList modifiedAttributeValues = null;
            if (results.TryGetResult("ModifiedAttributeValues", out modifiedAttributeValues))
            {
                // Returned modified values are rebuilt against the descriptor's class. Names the
                // class lacks are dropped by the deserializer.
                descriptor.ModifiedAttributeValues = (IAttributeValueList)LegacyWorkView.UnitySerializer.DeserializeAttributeValueList(descriptor.Session, descriptor.Class, modifiedAttributeValues);
            }

            ElementList clearedAttributeValues = null;
            if (results.TryGetResult("ClearedAttributeValues", out clearedAttributeValues))
            {
                // Cleared values are read with the common serializer's own reader.
                descriptor.ClearedAttributeValues = Meldanix.Common.Core.Workview.UnitySerializer.DeserializeClearedAttributeValues(clearedAttributeValues);
            }
        }

        #endregion

        #region WorkViewCreateObjectScriptDescriptor

        public void WorkViewCreateObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewCreateObjectScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element createObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);

            // DefaultValues is attached only when there is at least one, so a script sees no
            // property rather than an empty list.
            if (descriptor.DefaultValues != null &&
                descriptor.DefaultValues.Count > 0)
            {
                ElementList defaultValues = LegacyWorkView.UnitySerializer.Serialize(descriptor.DefaultValues);
                createObject.Properties.Add("DefaultValues", defaultValues);
            }

            parameters.SetParameter("Application", application);
            parameters.SetParameter("CreateObject", createObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);

            // ContextObject is optional as well and is sent only when it is set.
            if (descriptor.ContextObject != null)
            {
                Element contextObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.ContextObject);
                parameters.SetParameter("ContextObject", contextObject);
            }
        }


        public void WorkViewCreateObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewCreateObjectScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            ElementList modifiedAttributeValues = null;
            ElementList clearedAttributeValues = null;

            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }

            if (results.TryGetResult("ModifiedAttributeValues", out modifiedAttributeValues))
            {
                descriptor.ModifiedAttributeValues = (IAttributeValueList)LegacyWorkView.UnitySerializer.DeserializeAttributeValueList(descriptor.Session, descriptor.Class, modifiedAttributeValues);
            }

            if (results.TryGetResult("ClearedAttributeValues", out clearedAttributeValues))
            {
                descriptor.ClearedAttributeValues = Meldanix.Common.Core.Workview.UnitySerializer.DeserializeClearedAttributeValues(clearedAttributeValues);
            }

            bool activate;
            // Activate changes only when the script returns it.
            if (results.TryGetResult("Activate", out activate))
            {
                descriptor.Activate = activate;
            }
        }

        #endregion

        #region WorkViewExecuteActionButtonScriptDescriptor

        public void WorkViewExecuteActionButtonScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewExecuteActionButtonScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element executeObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("Object", executeObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        /// <summary>
        /// DisplayData and ScriptResult are always replaced, even when the script returns nothing.
        /// </summary>
        public void WorkViewExecuteActionButtonScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            var results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;
            var descriptor = (WorkViewExecuteActionButtonScriptDescriptor)descriptorObject;

            descriptor.DisplayData = new DisplayData();
            descriptor.ScriptResult = new ActionButtonScriptResult();

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.ScriptResult.CancelAction =
                    Convert.ToBoolean(scriptResult.GetProperty("CancelEvent"));
                // The as cast leaves null for a message that is not a string, while the other
                // descriptors use Convert.ToString.
                descriptor.ScriptResult.ReturnMessage = scriptResult.GetProperty("ReturnMessage") as string;
            }

            string content;
            long contentType;
            // Content is applied only when both the content and its type are returned.
            if (results.TryGetResult("Content", out content) && results.TryGetResult("ContentType", out contentType))
            {
                descriptor.DisplayData.Data = content;
                // The long content type is cast to DisplayDataContentType without a range check.
                descriptor.DisplayData.ContentType = (DisplayDataContentType)contentType;
            }

            ElementList uiactions;
            if (results.TryGetResult("UiActions", out uiactions))
            {
                // The list starts from the UIActions of the DisplayData created above. One model
                // is then added per recognized action, in the order the script returned them.
                CoreObjectList<IUIAction> models = new CoreObjectList<IUIAction>(descriptor.DisplayData.UIActions);
                foreach (Element element in uiactions)
                {
                    // The action type arrives as a number, is converted to long, and is then cast
                    // to UIActionType.
                    UIActionType actionType = (UIActionType)Convert.ToInt64(element.GetProperty("UIActionType"));
                    Int64 classId = 0;
                    Int64 objectID = 0;

                    switch (actionType)
                    {
                        case UIActionType.OpenObject:
                            classId = Convert.ToInt64(element.GetProperty("ClassID"));
                            objectID = Convert.ToInt64(element.GetProperty("ObjectID"));
                            // OpenObject and ShowDocument read the same ClassID and ObjectID
                            // properties. The constructor takes the object ID before the class ID.
                            models.Add(new UIAction(UIActionType.OpenObject, objectID, classId));
                            break;
                        case UIActionType.ShowDocument:
                            classId = Convert.ToInt64(element.GetProperty("ClassID"));
                            objectID = Convert.ToInt64(element.GetProperty("ObjectID"));
                            models.Add(new UIAction(UIActionType.ShowDocument, objectID, classId));
                            break;
                        case UIActionType.ShowMessage:
                            string message = (String)element.GetProperty("Message");
                            // ShowMessage carries no IDs, so both are 0. The message is cast with
                            // (String), which throws for a value that is not a string.
                            models.Add(new UIAction(UIActionType.ShowMessage, 0, 0, message));
                            break;
                        case UIActionType.OpenDocumentById:
                            var docId = Convert.ToInt64(element.GetProperty("DocumentID"));
                            // The document ID is passed as the action's text.
                            models.Add(new UIAction(UIActionType.OpenDocumentById, 0, 0, docId.ToString()));
                            break;
                        // Unknown action types are dropped.
                        default:
                            break;
                    }
                }
                // Replaced only when UiActions came back. Otherwise the fresh DisplayData keeps
                // its initial actions.
                descriptor.DisplayData.UIActions = models;
            }
        }

        #endregion

        #region WorkViewGetExtendOnCreateClassesScriptDescriptor

        public void WorkViewGetExtendOnCreateClassesScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewGetExtendOnCreateClassesScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element parentObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.ParentObject);
            // The default classes go out as ClassList, and the parent object goes out under
            // FilterQueryBaseObject.
            ElementList defaults = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.DefaultClasses);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("ClassList", defaults);
            parameters.SetParameter("FilterQueryBaseObject", parentObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }


        /// <summary>
        /// Keeps only the returned classes that can extend this class, and logs the rest. If the
        /// script result has no ExtensionClassIDs, the cast fails.
        /// </summary>
        public void WorkViewGetExtendOnCreateClassesScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;
            var descriptor = (WorkViewGetExtendOnCreateClassesScriptDescriptor)descriptorObject;
            Element scriptResult = null;

            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);

                var option_class_ids_list = (IList<long>)scriptResult.Properties["ExtensionClassIDs"];
                var option_classes = new CoreObjectList<IClass>();

                foreach (long class_id in option_class_ids_list)
                {
                    // Each returned ID is loaded through the class provider, and a class is kept
                    // only if it can extend this descriptor's class. For example, with IDs 12 and
                    // 14 where only 12 qualifies, CreationOptions holds class 12, and 14 is
                    // logged.
                    IClass option_class = ServiceProvider.GetRequiredService<IClassProvider>().FromID(descriptor.Session, class_id);
                    if (option_class.CanExtend(descriptor.Class.ID))
                    {
                        option_classes.Add(option_class);
                    }
                    else
                    {
                        ErrorViewerWriter.WriteMessage("GetExtendOnCreateClasses Unity Script - {0} (ID: {1}) is not a valid extension class of {2}", option_class.Name, option_class.ID, descriptor.Class.Name);
                    }
                }
                // Replaced only when a ScriptResult came back. Without one, the creation options
                // stay as they were.
                descriptor.CreationOptions = option_classes;
            }
        }

        #endregion

        #region WorkViewGetTransformClassesScriptDescriptor

        public void WorkViewGetTransformClassesScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewGetTransformClassesScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element transformObject = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);
            ElementList defaults = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.DefaultClasses);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("ClassList", defaults);
            parameters.SetParameter("FilterQueryBaseObject", transformObject);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }


        public void WorkViewGetTransformClassesScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            WorkViewGetTransformClassesScriptDescriptor descriptor = (WorkViewGetTransformClassesScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);

                // Transform classes are read from the same ExtensionClassIDs property name as in
                // the extend-on-create case.
                var option_class_ids_list = (IList<long>)scriptResult.Properties["ExtensionClassIDs"];
                var option_classes = new CoreObjectList<IClass>();

                foreach (long class_id in option_class_ids_list)
                {
                    IClass option_class = ServiceProvider.GetRequiredService<IClassProvider>().FromID(descriptor.Session, class_id);
                    // A transform target must extend the base class of this class, not the class
                    // itself.
                    if (option_class.CanExtend(descriptor.Class.BaseClass.ID))
                    {
                        // For example, when the class's base class is 10, a candidate that can
                        // extend 10 is kept even if it cannot extend the class itself.
                        option_classes.Add(option_class);
                    }
                    else
                    {
                        ErrorViewerWriter.WriteMessage("GetTransformClasses Unity Script - {0} (ID: {1}) is not a valid transformation class for {2}", option_class.Name, option_class.ID, descriptor.Class.Name);
                    }
                }
                descriptor.TransformClasses = option_classes;
            }
        }

        #endregion

        #region WorkViewGetExternalObjectScriptDescriptor

        public void WorkViewGetExternalObjectScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewGetExternalObjectScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element externalClass = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Class);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("Class", externalClass);
            // The external object ID is passed as a raw value, not serialized.
            parameters.SetParameter("ExternalObjectID", descriptor.ObjectID);
        }

        public void WorkViewGetExternalObjectScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewGetExternalObjectScriptDescriptor)descriptorObject;

            Element externalObject = null;
            if (results.TryGetResult("ExternalObject", out externalObject))
            {
                // The state carries the session and class that the deserializer's Values callback
                // needs; see the UnitySerializer static constructor.
                var state = new LegacyWorkView.UnitySerializer.ExternalObjectDeserializerState
                {
                    Session = descriptor.Session,
                    Class = descriptor.Class
                };
                descriptor.ExternalObject = LegacyWorkView.UnitySerializer.ExternalObjectDeserializer.CreateFromElement(externalObject, state);
            }
        }

        #endregion

        #region OnWorkViewPopulateExternalFilterResultsScriptDescriptor

        public void OnWorkViewPopulateExternalFilterResultsScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (OnWorkViewPopulateExternalFilterResultsScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element externalClass = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Class);
            Element filterQuery = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.FilterQuery);
            ElementList viewAttributes = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.ViewAttributes);
            // Constraints and sorts need the session to serialize, unlike the other parameters.
            ElementList constraints = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Session, descriptor.Constraints);
            ElementList sorts = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Session, descriptor.Sorts);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("Class", externalClass);
            parameters.SetParameter("PopulateExternalClassFilterQuery", filterQuery);
            parameters.SetParameter("Constraints", constraints);
            parameters.SetParameter("FilterViewAttributes", viewAttributes);
            parameters.SetParameter("Sorts", sorts);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void OnWorkViewPopulateExternalFilterResultsScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (OnWorkViewPopulateExternalFilterResultsScriptDescriptor)descriptorObject;

            ElementList externalObjects = null;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }

            if (results.TryGetResult("ExternalObjects", out externalObjects))
            {
                var state = new LegacyWorkView.UnitySerializer.ExternalObjectDeserializerState
                {
                    Session = descriptor.Session,
                    Class = descriptor.Class
                };
                // The whole list is deserialized with one shared state, so every external object
                // is tied to the same class.
                descriptor.ExternalObjects = LegacyWorkView.UnitySerializer.ExternalObjectDeserializer.CreateFromElementList(externalObjects, state);
            }
        }

        #endregion

        #region WorkViewLoadApplicationGlobalScriptDescriptor

        public void WorkViewLoadApplicationGlobalScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewLoadApplicationGlobalScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);

            // Load scripts receive only the application and the session property bag.
            parameters.SetParameter("Application", application);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewLoadApplicationGlobalScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewLoadApplicationGlobalScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                // A load script can only cancel and set a message. Nothing else is read back.
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }
        }

        #endregion

        #region WorkViewLoadApplicationSessionScriptDescriptor

        public void WorkViewLoadApplicationSessionScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewLoadApplicationSessionScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);

            // As with the global load script, only the application and the property bag are
            // passed.
            parameters.SetParameter("Application", application);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewLoadApplicationSessionScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewLoadApplicationSessionScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                descriptor.ReturnMessage = Convert.ToString(scriptResult.Properties["ReturnMessage"]);
            }
        }

        #endregion

        #region WorkViewPopulateDocumentFolderScriptDescriptor

        public void WorkViewPopulateDocumentFolderScriptDescriptor_GetParameters(object descriptorObject, object parametersObject)
        {
            var parameters = (CoreScriptDescriptor.IGetParametersCollection)parametersObject;
            var descriptor = (WorkViewPopulateDocumentFolderScriptDescriptor)descriptorObject;

            Element application = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.Application);
            Element document = LegacyWorkView.UnitySerializer.Serialize(descriptor.Object);
            Element documentFolder = Meldanix.Common.Core.Workview.UnitySerializer.Serialize(descriptor.DocFolder);

            parameters.SetParameter("Application", application);
            parameters.SetParameter("DocumentFolder", documentFolder);
            parameters.SetParameter("PopulateDocumentFolderObject", document);
            parameters.SetParameter("SessionPropertyBag", descriptor.SessionPropertyBag);
        }

        public void WorkViewPopulateDocumentFolderScriptDescriptor_SetResults(object descriptorObject, object resultsObject)
        {
            CoreScriptDescriptor.ISetResultsCollection results = (CoreScriptDescriptor.ISetResultsCollection)resultsObject;

            var descriptor = (WorkViewPopulateDocumentFolderScriptDescriptor)descriptorObject;

            Element scriptResult = null;
            if (results.TryGetResult("ScriptResult", out scriptResult))
            {
                // Unlike most other descriptors, this one does not read ReturnMessage, only the
                // cancel flag and the document IDs.
                descriptor.CancelAction = Convert.ToBoolean(scriptResult.Properties["CancelEvent"]);
                // The returned DocumentIDs must be a List<long>, or the cast throws.
                descriptor.DocumentIDs = (List<long>)scriptResult.Properties["DocumentIDs"];
            }
        }

        #endregion

        #region Fake.IGenericDataAccess APIs (comported from WebView)
        /// <summary>
        /// Purges objects in batches taken from a temp table built over objectIDQuery, each batch
        /// in its own transaction. It returns how many objects count as purged, taken from
        /// totalCountOfObjects and the progress tracking, not from rows actually deleted.
        /// </summary>
        public long PurgeObjects(ISession session, IEnumerable<long> classIDs, IQuery objectIDQuery, object[] queryParams, long totalCountOfObjects)
        {
            // Purge work uses the longer purge timeout rather than the default database timeout.
            DatabaseContext context = base.GetNewDatabaseContext(session.DataSourceName, PurgeObjectDataAccess.DBTimeoutOnPurging);

            TempTableQuery tt = null;
            // The countdown starts at the full total and is reduced by computeWVPurgedObjects
            // after each committed batch. A cancelled batch breaks out before it is counted.
            long remainingWVObjectsToBePurged = totalCountOfObjects;

            // Looks up the progress object before any deleting so the running total is known. A
            // null result turns off both progress counting and cancellation.
            WVPurgeProgress wVPurgeProgress = UpdateSessionWithWVPurgeInfo(session, totalCountOfObjects);
            try
            {
                // The temp table holds the IDs selected by objectIDQuery with queryParams. Each
                // IncrementBatch exposes the next slice of them as a subquery.
                tt = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, objectIDQuery, queryParams);
                // Batching must be on, or IncrementBatch would hand over every matching ID as one
                // batch.
                tt.DisableBatching = false;

                // This data access object is used only to hand out one transaction scope per
                // batch.
                Meldanix.WorkView.Core.Data.GenericDataAccess gda = new Meldanix.WorkView.Core.Data.GenericDataAccess(session.DataSourceName);

                // When no IDs match, the loop never runs and the countdown keeps the full total,
                // so the result is 0 whether or not a progress object exists.
                while (tt.IncrementBatch())
                {
                    // A new transaction per batch means batches already committed stay purged if a
                    // later batch fails or the purge is cancelled.
                    using (TransactionScope scope = gda.ObtainTransactionScope())
                    {
                        context.UseTransaction(scope.Transaction);
                        // The context must be joined to the scope's transaction before deleting,
                        // so every delete in the batch commits or rolls back together.
                        ExecuteTempTableQuery(context, classIDs, tt, scope);

                        // Cancel Purge is honored only at batch boundaries
                        if ((wVPurgeProgress != null) && wVPurgeProgress.IsPurgeCancelled)
                        {
                            // Leaving here skips Commit, so disposing the scope rolls back the
                            // batch that just ran. Only earlier batches stay deleted.
                            break; // Method should return now
                            // Note: The scope will automatically dispose, rolling back DB changes made for this batch
                        }

                        // Only here do the batch's deletes become permanent.
                        scope.Commit();
                    }
                    // Example with 2500 objects and a batch size of 1000: the remaining count goes
                    // 1500, then 500, then 0, and 2500 is returned.
                    remainingWVObjectsToBePurged = computeWVPurgedObjects(remainingWVObjectsToBePurged, tt, wVPurgeProgress);
                }
                // computeWVPurgedObjects returns 0 when there is no progress object, so in that
                // case this returns the full totalCountOfObjects.
                return (totalCountOfObjects - remainingWVObjectsToBePurged);
            }
            finally
            {
                // The temp table is disposed even when a batch throws, so it does not outlive the
                // call.
                if (tt != null)
                {
                    tt.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the purge progress object from the session cache under key 5109 and stores the
        /// expected total on it. Any exception is swallowed, and the method returns null when the
        /// item is absent or the lookup fails.
        /// </summary>
        private WVPurgeProgress UpdateSessionWithWVPurgeInfo(ISession session, long totalCountOfObjects)
        {
            WVPurgeProgress wVPurgeProgress = null;
            try
            {
                if (SessionCache_TryGetItem(session, 5109L, out wVPurgeProgress))
                {
                    wVPurgeProgress.TotalWVObjectToBePurgedCount = totalCountOfObjects;
                }
            }
            catch (Exception)
            {
            }
            return wVPurgeProgress;
        }

        /// <summary>
        /// Purges every object the query selects without tracking progress or allowing
        /// cancellation. All batches share one transaction, so a failure in any batch rolls back
        /// the whole purge.
        /// </summary>
        public void PurgeObjects(string dataSourceName, IQuery objectIDQuery, object[] queryParams)
        {
            DatabaseContext context = base.GetNewDatabaseContext(dataSourceName, PurgeObjectDataAccess.DBTimeoutOnPurging);

            TempTableQuery tt = null;

            try
            {
                tt = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, objectIDQuery, queryParams);
                // Batching is turned on here, as in the tracked overload.
                tt.DisableBatching = false;

                Meldanix.WorkView.Core.Data.GenericDataAccess gda = new Meldanix.WorkView.Core.Data.GenericDataAccess(dataSourceName);
                // One scope wraps every batch, so the context joins that transaction once, before
                // the loop starts.
                using (TransactionScope scope = gda.ObtainTransactionScope())
                {
                    context.UseTransaction(scope.Transaction);
                    while (tt.IncrementBatch())
                    {
                        // An empty class list makes getClassIDs find the classes from the objects
                        // themselves.
                        ExecuteTempTableQuery(context, new List<long>(), tt, scope);
                    }
                    scope.Commit();
                }
            }
            finally
            {
                if (tt != null)
                {
                    tt.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes everything tied to the object IDs in the current batch of tt. Order matters: the
        /// text, memo, formatted-text and encrypted rows are found by reading the instance tables,
        /// and history memos are found by reading history rows. So both must be removed before the
        /// instance and history rows themselves.
        /// </summary>
        public void ExecuteTempTableQuery(DatabaseContext context, IEnumerable<long> classIDs, TempTableQuery tt, TransactionScope scope)
        {
            // Read once per batch. The institution table is only cleared when this level is
            // enabled.
            var isl3Enabled = SystemProperties.GetSystemProperties(context.DataSourceName).InstitutionLevel == InstitutionLevel.Enabled;
            // Maps each class involved to whether it extends a parent. This decides which instance
            // table name is read below.
            var classInfoDictionary = getClassIDs(context, classIDs, tt);
            deleteFrom_RmText_RmFormattedText_RmMemo(context, tt, classInfoDictionary);
            // The empty time value means history is removed with no date cutoff.
            deleteFromHistoryTable(context, tt, BelviZaEmptyTime.Value);
            // Instance rows go only after the text and memo purge above has read their columns.
            CustomDatabaseCalls.DeleteFromRmObjectInstance(scope, tt, classInfoDictionary);

            // Each delete below reads only the batch's ID list, not the rows removed before it.
            IModifierQuery rmusernotificationQuery = Meldanix.Data.Delete<rmusernotification>.Where.Column(rmusernotification.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmusernotificationQuery);

            IModifierQuery rmbatchobjectQuery = Meldanix.Data.Delete<rmbatchobject>.Where.Column(rmbatchobject.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmbatchobjectQuery);

            IModifierQuery rmeventlogQuery = Meldanix.Data.Delete<rmeventlog>.Where.Column(rmeventlog.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmeventlogQuery);

            IModifierQuery rmmigrationactivitylogQuery = Meldanix.Data.Delete<rmmigrationactivitylog>.Where.Column(rmmigrationactivitylog.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmmigrationactivitylogQuery);

            IModifierQuery rmobjectdocumentsQuery = Meldanix.Data.Delete<rmobjectdocuments>.Where.Column(rmobjectdocuments.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmobjectdocumentsQuery);

            IModifierQuery rmobjectfolderQuery = Meldanix.Data.Delete<rmobjectfolder>.Where.Column(rmobjectfolder.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmobjectfolderQuery);

            IModifierQuery rmobjectsyncQuery = Meldanix.Data.Delete<rmobjectsync>.Where.Column(rmobjectsync.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmobjectsyncQuery);

            // Only full-text rows for the search-engine provider type are removed. Rows for other
            // provider types stay.
            IModifierQuery fullTextPendingItems = Meldanix.Data.Delete<hspendingitems>.Where.Column(hspendingitems.Columns.OBJECTID).InQuery(tt).And.Column(hspendingitems.Columns.PROVIDERTYPE).Equals.ConstantValue(Meldanix.Common.Core.FullText.ProviderType.SearchEngine).EndQuery;
            context.Execute(fullTextPendingItems);
            IModifierQuery fullTextCatalogItems = Meldanix.Data.Delete<hscatalogitems>.Where.Column(hscatalogitems.Columns.OBJECTID).InQuery(tt).And.Column(hscatalogitems.Columns.PROVIDERTYPE).Equals.ConstantValue(Meldanix.Common.Core.FullText.ProviderType.SearchEngine).EndQuery;
            context.Execute(fullTextCatalogItems);

            // Several shared tables are filtered by an object-type column as well as by ID, so
            // rows with the same ID that belong to other item types stay.
            IModifierQuery cbpostobjectsQuery = Meldanix.Data.Delete<cbpostobjects>.Where.Column(cbpostobjects.Columns.OBJECTID).InQuery(tt).And.Column(cbpostobjects.Columns.OBJECTTYPE).Equals.ConstantValue(PostObjectType.WorkView).EndQuery;
            context.Execute(cbpostobjectsQuery);

            IModifierQuery cbwksitemsQuery = Meldanix.Data.Delete<cbwksitems>.Where.Column(cbwksitems.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(cbwksitemsQuery);

            IModifierQuery wfgenwvobjbatchQuery = Meldanix.Data.Delete<wfgenwvobjbatch>.Where.Column(wfgenwvobjbatch.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(wfgenwvobjbatchQuery);

            IModifierQuery dcbatchQuery = Meldanix.Data.Delete<dcbatch>.Where.Column(dcbatch.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(dcbatchQuery);

            IModifierQuery geolocwvobjQuery = Meldanix.Data.Delete<geolocwvobj>.Where.Column(geolocwvobj.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(geolocwvobjQuery);

            IModifierQuery geoaddwvattributesQuery = Meldanix.Data.Delete<geoaddwvattributes>.Where.Column(geoaddwvattributes.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(geoaddwvattributesQuery);

            IModifierQuery smbArchive = Meldanix.Data.Delete<eismbsendarchive>.Where.Column(eismbsendarchive.Columns.OBOBJECTID).InQuery(tt).And.Column(eismbsendarchive.Columns.OBOBJECTTYPE).Equals.ConstantValue(EISCategoryName.WorkViewObject).EndQuery;
            context.Execute(smbArchive);

            IModifierQuery smbQueue = Meldanix.Data.Delete<eismbsendqueue>.Where.Column(eismbsendqueue.Columns.OBOBJECTID).InQuery(tt).And.Column(eismbsendqueue.Columns.OBOBJECTTYPE).Equals.ConstantValue(EISCategoryName.WorkViewObject).EndQuery;
            context.Execute(smbQueue);

            // Here the ID column is CONTENTNUM rather than OBJECTID, paired with the object
            // content type.
            IModifierQuery workitemlcQuery = Meldanix.Data.Delete<workitemlc>.Where.Column(workitemlc.Columns.CONTENTNUM).InQuery(tt).And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.ConstantValue(WorkItemType.WorkViewObject).EndQuery;
            context.Execute(workitemlcQuery);

            // Item list entries are matched on ITEMID together with their item type.
            IModifierQuery itemlistentry = Meldanix.Data.Delete<rmitemlistentry>.Where.Column(rmitemlistentry.Columns.ITEMID).InQuery(tt).And.Column(rmitemlistentry.Columns.RMITEMTYPE).Equals.ConstantValue(ItemListEntryType.WorkView).EndQuery;
            context.Execute(itemlistentry);

            // The main object row is removed after its dependent rows.
            IModifierQuery rmobjectQuery = Meldanix.Data.Delete<rmobject>.Where.Column(rmobject.Columns.OBJECTID).InQuery(tt).EndQuery;
            context.Execute(rmobjectQuery);

            if (isl3Enabled)
            {
                // The institution level was read once at the start of the batch, so a change to
                // that setting during the purge is seen only by later batches.
                IModifierQuery rmobjectinstitutionQuery = Meldanix.Data.Delete<rmobjectinstitution>.Where.Column(rmobjectinstitution.Columns.OBJECTID).InQuery(tt).EndQuery;
                context.Execute(rmobjectinstitutionQuery);
            }
        }

        /// <summary>
        /// Advances the purge count by one batch and returns how many objects remain. The last
        /// batch adds only the remainder. For example, 300 remaining with a batch size of 1000 adds
        /// 300 and returns 0. Without a progress object it always returns 0.
        /// </summary>
        private long computeWVPurgedObjects(long remainingWVObjectsToBePurged, TempTableQuery tt, WVPurgeProgress wVPurgeProgress)
        {
            long remainderCount = 0;

            if (wVPurgeProgress != null)
            {
                // The test is strictly greater. With exactly 1000 remaining and a batch size of
                // 1000, the else branch adds 1000 and returns 0.
                if (remainingWVObjectsToBePurged > (tt.BatchSize))
                {
                    remainingWVObjectsToBePurged -= tt.BatchSize;
                    wVPurgeProgress.WVObjectsPurgedCount += (tt.BatchSize);
                    remainderCount = remainingWVObjectsToBePurged;
                }
                else
                {
                    wVPurgeProgress.WVObjectsPurgedCount += remainingWVObjectsToBePurged;
                    remainderCount = 0;
                }
            }

            return remainderCount;
        }

        /// <summary>
        /// Removes history memo values for both the start and end columns, then the history rows
        /// themselves. A date of BelviZaEmptyTime.Value deletes all history for the objects. Any
        /// other date deletes only history older than that date.
        /// </summary>
        private void deleteFromHistoryTable(DatabaseContext context, TempTableQuery tt, DateTime transcationDate)
        {
            // Memos go first because deleteFromRmHistMemo finds their IDs by reading the start and
            // end value columns of the history rows that are deleted below.
            deleteFromRmHistMemo(context, tt, FenteLor.rmobjecthistory.Columns.STARTVALUE, transcationDate);
            deleteFromRmHistMemo(context, tt, FenteLor.rmobjecthistory.Columns.ENDVALUE, transcationDate);
            IModifierQuery rmobjecthistory = null;
            // Any date other than the empty-time value limits both the memo search and the row
            // delete to older history.
            if (transcationDate == BelviZaEmptyTime.Value)
            {
                rmobjecthistory = Meldanix.Data.Delete<FenteLor.rmobjecthistory>.Where.Column(FenteLor.rmobjecthistory.Columns.OBJECTID).InQuery(tt).EndQuery;
            }
            else
            {
                rmobjecthistory = Meldanix.Data.Delete<FenteLor.rmobjecthistory>.Where.Column(FenteLor.rmobjecthistory.Columns.OBJECTID).InQuery(tt).And.Column(FenteLor.rmobjecthistory.Columns.TRANSACTIONDATE).LessThan.ConstantValue(transcationDate).EndQuery;
            }
            context.Execute(rmobjecthistory);
        }

        /// <summary>
        /// Purges object history older than transcationDate in per-batch transactions, with the
        /// same cancel and count rules as PurgeObjects.
        /// </summary>
        public long purgeObjectHistory(ISession session, IEnumerable<long> classIDList, DateTime transcationDate, IQuery queryObjectHistory, long totalObjectsToPurge)
        {
            WVPurgeProgress wVPurgeProgress = UpdateSessionWithWVPurgeInfo(session, totalObjectsToPurge);
            // Unlike PurgeObjects, the progress object is looked up before the database context is
            // created. Both use the longer purge timeout.
            DatabaseContext context = base.GetNewDatabaseContext(session.DataSourceName, PurgeObjectDataAccess.DBTimeoutOnPurging);

            // The parameter order must match the placeholders in queryObjectHistory: the class ID
            // list first, then the cutoff date.
            object[] p = new object[] { new InClauseList(classIDList), transcationDate };

            long remainingCountOfObjectToBePurged = totalObjectsToPurge;
            TempTableQuery tt = null;
            try
            {
                // queryObjectHistory must select object IDs, because each batch feeds the OBJECTID
                // filter in deleteFromHistoryTable.
                tt = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, queryObjectHistory, p);
                tt.DisableBatching = false;
                while (tt.IncrementBatch())
                {
                    // Each batch gets its own transaction straight from the context, not a scope,
                    // so batches already committed stay committed if a later one fails.
                    using (DatabaseTransaction transaction = context.BeginTransaction())
                    {
                        deleteFromHistoryTable(context, tt, transcationDate);
                        // Cancel Purge is honored only at batch boundaries
                        if ((wVPurgeProgress != null) && wVPurgeProgress.IsPurgeCancelled)
                        {
                            // Without Commit, disposing the transaction rolls back this batch's
                            // history deletes.
                            break; // Method should return now
                            // Note: The transaction will automatically dispose, rolling back DB changes made for this batch
                        }
                        transaction.Commit();
                    }
                    // Counting follows the same rules as in PurgeObjects.
                    remainingCountOfObjectToBePurged = computeWVPurgedObjects(remainingCountOfObjectToBePurged, tt, wVPurgeProgress);
                }
                return (totalObjectsToPurge - remainingCountOfObjectToBePurged);
            }
            finally
            {
                if (tt != null)
                {
                    tt.Dispose();
                }
            }
        }

        public bool UserSettings_InstitutionalSuperUser(string dataSourceName, long userId)
        {
            // The provider's user is cast to the concrete User to reach its settings. Any other
            // type throws InvalidCastException.
            return ((User)ServiceProvider.GetRequiredService<Meldanix.Providers.IUserProvider>().GetUser(dataSourceName, userId)).Settings.InstitutionalSuperUser;
        }

        /// <summary>
        /// Any deferred client license is consumed before a new license is acquired. If
        /// throwOnUnableToAcquireLicense is true, failing to acquire one throws. Otherwise it
        /// returns false.
        /// </summary>
        public bool WorkViewContext_AquireLicense(ISession session, bool consumeDeferredClientLicense, bool throwOnUnableToAcquireLicense)
        {
            if (consumeDeferredClientLicense)
            {
                // Runs before acquisition, so a deferred client license is used up even if
                // acquiring the new license then fails.
                DeferredLicenseUtility.ConsumeClientLicense(session.BadCast());
            }
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            LicenseBase licenseBase = null;
            if (throwOnUnableToAcquireLicense)
            {
                // The throwing call is used when the caller asked for an exception.
                // TryAcquireClientLicense reports failure through a null out value instead.
                licenseBase = licenseManager.AcquireClientLicense(session.BadCast(), ClientProductCode.WorkView);
            }
            else
            {
                licenseManager.TryAcquireClientLicense(session.BadCast(), ClientProductCode.WorkView, out licenseBase);
            }
            // Also covers the throwing call returning null without throwing, so with the flag set
            // the method never returns false.
            if (throwOnUnableToAcquireLicense && licenseBase == null)
            {
                throw new InvalidLicensingException("Unable to acquire a Case Manager/WorkView license.");
            }
            return (licenseBase != null);
        }

        /// <summary>
        /// True if any one of the listed product licenses is present. Any exception, including a
        /// failure to get the license manager, yields false.
        /// </summary>
        public static bool IsWorkViewLicensed(string dataSourceName)
        {
            try
            {
                // The product checks short-circuit: the first license found returns true without
                // querying the rest.
                LicenseManager licenseManager = LicenseManager.GetLicenseManager(dataSourceName);
                return (licenseManager.IsProductLicensePresent(ProductType.OnBaseWorkview) ||
                        licenseManager.IsProductLicensePresent(ProductType.OnBaseNewCaseManager) ||
                        licenseManager.IsProductLicensePresent(ProductType.NewCaseManagerUploadDesigner) ||
                        licenseManager.IsProductLicensePresent(ProductType.NewCaseManagerReformed) ||
                        licenseManager.IsProductLicensePresent(ProductType.CaseManager) ||
                        licenseManager.IsProductLicensePresent(ProductType.WorkViewLowVolumeDeployment) ||
                        licenseManager.IsProductLicensePresent(ProductType.NewCaseManagerPrivacyPurge) ||
                        licenseManager.IsProductLicensePresent(ProductType.DocView) ||
                        licenseManager.IsProductLicensePresent(ProductType.WfxCatchAndRelease));
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns the filter's SQL only if the user can reach the filter, either by direct access
        /// or through any application of its class that the provider returns. Otherwise it returns
        /// an empty string, as it also does when the filter is not found.
        /// </summary>
        public static string GetFilterSQLByIDViaReflection(ISession session, long filterID, bool includeOrderByClause = true, bool formatForHumans = false, bool includeActiveStatus = false, bool forAutofill = false)
        {
            // When the provider finds no filter for the ID, filter is null, every access check is
            // skipped, and the method ends at the empty string below.
            IFilter filter = ServiceProvider.GetRequiredService<IDataObjectHelper>().ProviderAccess.FilterProvider.FromID(session, filterID, false);
            bool userHasAccessToClass = false;

            if (filter != null)
            {
                // This uses the uncached access check, so it reflects the current security
                // configuration.
                if (ServiceProvider.GetRequiredService<Meldanix.WorkView.ISecurityResolverFactory>()
                        .CreateSecurityResolver(session.DataSourceName, Meldanix.WorkView.SecurityContext.Workview)
                        .DetermineHasAccessToFilter_NotCached(session.User, filter.ID, true)
                    )
                {
                    userHasAccessToClass = true;
                }
                else
                {
                    // Fallback path: the filter's class is reloaded through the provider in this
                    // session. A null class leaves access denied.
                    IClass cls = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, filter.Class.ID);

                    if (cls != null)
                    {
                        foreach (IApplication app in cls.Applications)
                        {
                            // One application the provider returns for this session is enough, and
                            // the loop stops at the first.
                            if (ServiceProvider.GetRequiredService<IApplicationProvider>().FromID(session, app.ID) != null)
                            {
                                userHasAccessToClass = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (!userHasAccessToClass)
            {
                return string.Empty;
            }

            // The SQL is built only after access is confirmed, with the four flags passed through
            // unchanged.
            return ServiceProvider.GetRequiredService<IWorkViewUtility>().GetFilterSQLByID(session, filterID, includeOrderByClause, formatForHumans, includeActiveStatus, forAutofill);
        }

        public void ItemCacher_SetItem(ISession session, string key, object obj)
        {
            ItemCacher.SetItem(session.BadCast(), key, obj);
        }

        public object ItemCacher_GetItem(ISession session, string key)
        {
            return ItemCacher.GetItem(session.BadCast(), key);
        }

        public bool EmailRequest_Enqueue(ISession session, string from, string to, string subject, string body, string attachments = "", long flags = 0)
        {
            // By default no attachments are sent and the flags are zero.
            return EmailRequest.Enqueue(session.BadCast(), from, to, subject, body, attachments, flags);
        }

        public bool EmailRequest_Enqueue(ISession session, object request)
        {
            // The request must be an EmailRequest, or the cast throws InvalidCastException.
            EmailRequest emailRequest = (EmailRequest)request;
            return EmailRequest.Enqueue(session.BadCast(), emailRequest);
        }

        public bool User_GetDocumentTypePrivileges(ISession session, DocumentPrivilege privType, long docTypeID)
        {
            return User.GetDocumentTypePrivileges(session.BadCast(), privType, docTypeID);
        }

        public IPageData DocumentDataProvider_GetDocument(ISession session, IRendition rendition, object ContentType)
        {
            // The session, rendition and content type are all cast directly, so a wrong type for
            // any of them throws.
            var provider = new DocumentDataProvider((Session)session);
            return provider.GetDocument((Rendition)rendition, (ContentType)ContentType);
        }

        public object ConverterFactory_GetConverter(IFileType fileType)
        {
            // The converter is chosen by the file type's display type and its ID.
            return ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
        }
        #endregion

        #region Private members (Comported from WebView)

        /// <summary>
        /// Returns every class reached by walking the extends chain from the starting classes. Each
        /// class maps to true when it extends a parent. Example: class 10 extends 5, and 5 extends
        /// nothing, so the result is {10: true, 5: false}.
        /// </summary>
        private Dictionary<long, bool> getClassIDs(DatabaseContext context, IEnumerable<long> initial, TempTableQuery query)
        {
            // With no classes supplied, the distinct classes of the objects in the batch are
            // queried instead.
            if (initial == null || initial.Count() == 0)
            {
                // The inner join means only classes present in rmclass are returned. DISTINCT
                // gives each class once, even when many objects in the batch share it.
                IQuery firstQuery = Select.Distinct.Columns(rmobject.Columns.CLASSID)
                                                  .From<rmobject>()
                                                  .InnerJoin<rmclass>().On
                                                  .Column(rmclass.Columns.CLASSID).Equals.Column(rmobject.Columns.CLASSID)
                                                  .Where.Column(rmobject.Columns.OBJECTID).InQuery(query)
                                                  .EndQuery;
                // The Select is deferred, so the query rows are read when the HashSet below
                // enumerates initial.
                initial = context.Execute(firstQuery).Select(ado => { return ado.GetDataObject<rmobject>().classid; });
            }

            Dictionary<long, bool> classDictionary = new Dictionary<long, bool>();
            // The set holds the class IDs to look up in the next pass. Duplicates in a supplied
            // list collapse here.
            HashSet<long> objsInQuery = new HashSet<long>(initial);
            // The In.Values placeholder is filled on each pass with the current set, through an
            // InClauseList.
            IQuery q = Select.Columns(rmclass.Columns.CLASSID, rmclass.Columns.EXTENDSCLASSID).From<rmclass>().Where.Column(rmclass.Columns.CLASSID).In.Values.EndQuery;
            bool foundParent = false;
            // Each pass looks up only the parents found in the previous pass. The loop ends at
            // classes with no parent.
            while (objsInQuery.Count > 0)
            {
                IEnumerable<AggregateDataObject> result = context.Execute(q, new InClauseList(objsInQuery));
                // Clearing the set here is fine because result has already been produced for this
                // pass. The set is refilled with the next level's parents.
                objsInQuery.Clear();
                foreach (AggregateDataObject ado in result)
                {
                    rmclass rc = ado.GetDataObject<rmclass>();
                    if (rc != null && rc.extendsclassid > 0)
                    {
                        foundParent = true;
                    }
                    else if (rc != null && rc.extendsclassid == 0)
                    {
                        foundParent = false;
                    }
                    #region Populate the Dictionary
                    // A class reached through more than one child is recorded once.
                    if (!classDictionary.ContainsKey(rc.classid))
                    {
                        classDictionary.Add(rc.classid, foundParent);
                    }
                    #endregion
                    // Trace for class 10 extending 5. Pass 1 reads 10 with parent 5, records {10:
                    // true} and queues 5. Pass 2 reads 5 with no parent, records {5: false} and
                    // queues nothing, so the loop ends.
                    if (rc != null && rc.extendsclassid > 0 && !objsInQuery.Contains(rc.extendsclassid))
                    {
                        objsInQuery.Add(rc.extendsclassid);
                    }
                }
            }
            return classDictionary;
        }

        /// <summary>
        /// Extended classes keep their own columns in RMOBJECTINSTANCE_&lt;id&gt;, and base classes
        /// in RMOBJECTINSTANCE&lt;id&gt;. Example: class 42 that extends a parent is read from
        /// RMOBJECTINSTANCE_42.
        /// </summary>
        private void deleteFrom_RmText_RmFormattedText_RmMemo(DatabaseContext context, TempTableQuery query, Dictionary<long, bool> classInfoDictionary)
        {
            List<long> noParentClassList = new List<long>();
            List<long> withParentClassList = new List<long>();
            // Classes marked true, meaning they extend a parent, go to one list, and every other
            // class goes to the second.
            foreach (var key in classInfoDictionary)
            {
                if (key.Value == true) withParentClassList.Add(key.Key);
                else noParentClassList.Add(key.Key);
            }
            // Extended classes are purged through the underscore tables first, then base classes
            // through the plain tables. The two calls differ only in the class list and the table
            // name prefix.
            setupAndPurge(context, query, withParentClassList, "RMOBJECTINSTANCE_");
            setupAndPurge(context, query, noParentClassList, "RMOBJECTINSTANCE");
        }

        /// <summary>
        /// Builds a UNION of one select per column. Each select returns the column's non-null
        /// values for the objects in subQuery. These values are the IDs of rows in the side tables.
        /// </summary>
        private IQuery buildDynQueryForRmObjInstance(string dataSourceName, Int64 classId, List<string> columns, ISubQuery subQuery)
        {
            // The class and its attributes are loaded from the provider to describe the instance
            // table that the columns belong to.
            IClass cls = ServiceProvider.GetRequiredService<IClassProvider>().FromID(dataSourceName, classId);
            var institutionService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Services.IInstitutionService>();
            // The dynamic table includes the stock attributes, and its institution handling
            // follows the data source's level-3 setting.
            dyn_rmobjectinstance rminstance = new dyn_rmobjectinstance(dataSourceName, cls.DataObject,
                                                                      from o in cls.Attributes select o.DataObject,
                                                                       dyn_rmobjectinstance.IncludeStockAttributes.True,
                                                                       institutionService.IsInstitutionalLevel3(dataSourceName));
            Meldanix.Data.DynamicQuery.DynamicQuery dynQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();
            for (int i = 0; i < columns.Count; i++)
            {
                // The first column sets up the base select. Every later column is added to it as a
                // UNION.
                if (i == 0)
                {
                    dynQuery.Add(Meldanix.Data.DynamicQuery.Select.Columns(DatabaseColumn.Create(columns[i], rminstance.TableDefinition)).From(rminstance).End);
                    // Every select is limited to objects in the current batch through the ObjectId
                    // column.
                    dynQuery.Add(Meldanix.Data.DynamicQuery.Where.Column(DatabaseColumn.Create("ObjectId", rminstance.TableDefinition)).InQuery(subQuery).End, Connector.And);
                    dynQuery.Add(Meldanix.Data.DynamicQuery.Where.Column(DatabaseColumn.Create(columns[i], rminstance.TableDefinition)).IsNot.Null.End, Connector.And);
                }
                else
                {
                    Meldanix.Data.DynamicQuery.DynamicQuery subqueries = new Meldanix.Data.DynamicQuery.DynamicQuery();
                    subqueries.Add(Meldanix.Data.DynamicQuery.Select.Columns(DatabaseColumn.Create(columns[i], rminstance.TableDefinition)).From(rminstance).End);
                    subqueries.Add(Meldanix.Data.DynamicQuery.Where.Column(DatabaseColumn.Create("ObjectId", rminstance.TableDefinition)).InQuery(subQuery).End, Connector.And);
                    subqueries.Add(Meldanix.Data.DynamicQuery.Where.Column(DatabaseColumn.Create(columns[i], rminstance.TableDefinition)).IsNot.Null.End, Connector.And);
                    // Each later column's select is compiled on its own and joined to the base
                    // query as a union.
                    dynQuery.Union(subqueries.Compile());
                }

            }
            // Example: columns mk3 and mk7 give one select over mk3 and a union with one over mk7.
            // Each is restricted to the batch's objects and to non-null values.
            return dynQuery.Compile();
        }

        /// <summary>
        /// For each class, sorts the instance table's columns by prefix and purges the matching
        /// side table for each prefix present. The lists are reused across classes and cleared at
        /// the start of each class.
        /// </summary>
        private void setupAndPurge(DatabaseContext context, ISubQuery objectIDQuery, IEnumerable<long> classIDs, string baseTableName)
        {
            // Four prefixes are tracked. A column that matches none of them, such as objectid, is
            // ignored.
            Dictionary<string, List<string>> columnMap = new Dictionary<string, List<string>>();
            columnMap.Add("mk", new List<string>());
            columnMap.Add("tk", new List<string>());
            columnMap.Add("ft", new List<string>());
            columnMap.Add("ea", new List<string>());

            foreach (long itr in classIDs)
            {
                foreach (List<string> lst in columnMap.Values)
                {
                    // The lists are cleared for each class, so columns found in one class's table
                    // are not purged again against the next class.
                    lst.Clear();
                }

                // The table name is baseTableName followed directly by the class ID.
                foreach (string colName in Meldanix.Data.DatabaseTableFactory.TableFactory.GetColumnNamesFromTable(context, (baseTableName + itr)))
                {
                    // Prefix matching ignores case, so "MK12" and "mk12" both count as memo
                    // columns.
                    if (colName.StartsWith("mk", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: a table with columns objectid, MK3 and tk7 puts MK3 in mk and
                        // tk7 in tk and leaves ft and ea empty, so only the memo and text purges
                        // run for that class.
                        columnMap["mk"].Add(colName);
                    }
                    else if (colName.StartsWith("tk", System.StringComparison.OrdinalIgnoreCase))
                    {
                        columnMap["tk"].Add(colName);
                    }
                    else if (colName.StartsWith("ft", System.StringComparison.OrdinalIgnoreCase))
                    {
                        columnMap["ft"].Add(colName);
                    }
                    else if (colName.StartsWith("ea", System.StringComparison.OrdinalIgnoreCase))
                    {
                        columnMap["ea"].Add(colName);
                    }
                }
                // The four purges run in this order for each class. Each one does nothing when its
                // prefix list is empty.
                purgeRMMemo(context, objectIDQuery, columnMap, itr);
                purgeRMText(context, objectIDQuery, columnMap, itr);
                purgeRMFormattedTextAndRMFormatLessText(context, objectIDQuery, columnMap, itr);
                purgeRMEncryptedAlpha(context, objectIDQuery, columnMap, itr);
            }
        }

        /// <summary>
        /// Does nothing when the class has no memo columns. Otherwise it deletes the memo rows
        /// whose IDs appear in those columns, batch by batch.
        /// </summary>
        private void purgeRMMemo(DatabaseContext context, ISubQuery objectIDQuery, Dictionary<string, List<string>> columnMap, long classid)
        {
            if (columnMap["mk"].Count > 0)
            {
                TempTableQuery memoTT = null;
                try
                {
                    // The union query over the memo columns becomes a temp table of memo IDs,
                    // which is walked in batches of its own.
                    memoTT = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, buildDynQueryForRmObjInstance(context.DataSourceName, classid, columnMap["mk"], objectIDQuery));
                    if (memoTT != null)
                    {
                        // These batches are separate from the outer object batch. Every memo ID
                        // the union finds is deleted before the method returns.
                        while (memoTT.IncrementBatch())
                        {
                            IModifierQuery rmmemoQuery = Meldanix.Data.Delete<rmmemo>.Where.Column(rmmemo.Columns.MEMOID).InQuery(memoTT).EndQuery;
                            context.Execute(rmmemoQuery);
                        }
                    }
                }
                finally
                {
                    if (memoTT != null)
                    {
                        // Disposed in finally, so the temp table is released even if a delete
                        // throws.
                        memoTT.Dispose();
                    }
                }
            }
        }

        private void purgeRMText(DatabaseContext context, ISubQuery objectIDQuery, Dictionary<string, List<string>> columnMap, long classid)
        {
            if (columnMap["tk"].Count > 0)
            {
                TempTableQuery rmtextTT = null;
                try
                {
                    // Text IDs are gathered the same way as memo IDs, but from the tk columns.
                    rmtextTT = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, buildDynQueryForRmObjInstance(context.DataSourceName, classid, columnMap["tk"], objectIDQuery));
                    if (rmtextTT != null)
                    {
                        while (rmtextTT.IncrementBatch())
                        {
                            // Text rows are matched on TEXTID rather than MEMOID.
                            IModifierQuery rmtextQuery = Meldanix.Data.Delete<rmtext>.Where.Column(rmtext.Columns.TEXTID).InQuery(rmtextTT).EndQuery;
                            context.Execute(rmtextQuery);
                        }
                    }
                }
                finally
                {
                    if (rmtextTT != null)
                    {
                        rmtextTT.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Each ID found is removed from both the formatted-text and the format-less text tables.
        /// </summary>
        private void purgeRMFormattedTextAndRMFormatLessText(DatabaseContext context, ISubQuery objectIDQuery, Dictionary<string, List<string>> columnMap, long classid)
        {
            if (columnMap["ft"].Count > 0)
            {
                TempTableQuery ftTT = null;
                try
                {
                    ftTT = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, buildDynQueryForRmObjInstance(context.DataSourceName, classid, columnMap["ft"], objectIDQuery));
                    if (ftTT != null)
                    {
                        while (ftTT.IncrementBatch())
                        {
                            // The same ID batch is applied to two tables, formatted text first and
                            // then format-less text.
                            IModifierQuery rmformattedtextQuery = Meldanix.Data.Delete<rmformattedtext>.Where.Column(rmformattedtext.Columns.MEMOID).InQuery(ftTT).EndQuery;
                            context.Execute(rmformattedtextQuery);
                            IModifierQuery rmformatlesstextQuery = Meldanix.Data.Delete<rmformatlesstext>.Where.Column(rmformatlesstext.Columns.MEMOID).InQuery(ftTT).EndQuery;
                            context.Execute(rmformatlesstextQuery);
                        }
                    }
                }
                finally
                {
                    if (ftTT != null)
                    {
                        ftTT.Dispose();
                    }
                }
            }
        }

        private void purgeRMEncryptedAlpha(DatabaseContext context, ISubQuery objectIDQuery, Dictionary<string, List<string>> columnMap, long classid)
        {
            if (columnMap["ea"].Count > 0)
            {
                TempTableQuery eaTT = null;
                try
                {
                    eaTT = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, buildDynQueryForRmObjInstance(context.DataSourceName, classid, columnMap["ea"], objectIDQuery));
                    if (eaTT != null)
                    {
                        while (eaTT.IncrementBatch())
                        {
                            // Encrypted values are matched on MEMOID, like memos.
                            IModifierQuery rmencrypteddalphaQuery = Meldanix.Data.Delete<rmencryptedalpha>.Where.Column(rmencryptedalpha.Columns.MEMOID).InQuery(eaTT).EndQuery;
                            context.Execute(rmencrypteddalphaQuery);
                        }
                    }
                }
                finally
                {
                    if (eaTT != null)
                    {
                        eaTT.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Finds history values that refer to a memo and deletes those memos. The number after
        /// "memoID:" is taken as the memo ID; for example, a value ending "memoID:456" gives 456.
        /// </summary>
        private void deleteFromRmHistMemo(DatabaseContext context, ISubQuery query, DatabaseColumn value, DateTime transactionDate)
        {
            IQuery q = null;
            TempTableQuery tempquery = null;
            if (q == null)
            {
                // With the empty-time value, every memo reference in the column is collected. With
                // a real date, only references from history older than that date are collected.
                if (transactionDate == BelviZaEmptyTime.Value)
                {
                    // The LIKE pattern is written with '*', not '%'.
                    q = Select.Distinct.Columns(value).From<rmobjecthistory>().Where.Column(value).Like.ConstantValue("memoID*").And.Column(rmobjecthistory.Columns.OBJECTID).InQuery(query).EndQuery;
                }
                else
                {
                    q = Select.Distinct.Columns(value).From<rmobjecthistory>().Where.Column(value).Like.ConstantValue("memoID*").And.Column(rmobjecthistory.Columns.OBJECTID).InQuery(query).And.Column(rmobjecthistory.Columns.TRANSACTIONDATE).LessThan.ConstantValue(transactionDate).EndQuery;
                }
            }
            if (tempquery == null)
            {
                // The distinct memo references become a temp table so they can be processed in
                // batches.
                tempquery = Meldanix.Data.DatabaseTableFactory.TableFactory.CreateTempTableQuery(context, q);
            }
            if (tempquery != null)
            {
                using (tempquery)
                {
                    while (tempquery.IncrementBatch())
                    {
                        // Each batch reads the matching column values again so they can be parsed
                        // into numeric memo IDs.
                        IQuery memovalues = Select.Distinct.Columns(value).From<rmobjecthistory>().Where.Column(value).InQuery(tempquery).EndQuery;
                        List<long> memoValues = new List<long>();
                        // Skipping 7 characters past the "memoID:" marker leaves just the number.
                        // A value with no number after the marker makes Convert.ToInt64 throw.
                        memoValues = context.ExecuteDataTable(memovalues).Select().ToList().Select(r => Convert.ToInt64(r[value.Name].ToString().Trim().Substring((r[value.Name].ToString().IndexOf("memoID:", 0)) + 7))).ToList();
                        // A batch with no parsed IDs skips the delete.
                        if (memoValues != null && memoValues.Count > 0)
                        {
                            // The In.Values placeholder is filled with the parsed IDs through an
                            // InClauseList.
                            IModifierQuery rmhistmemodel = Meldanix.Data.Delete<rmhistmemo>.Where.Column(rmhistmemo.Columns.MEMOID).In.Values.EndQuery;
                            context.Execute(rmhistmemodel, new InClauseList(memoValues));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the table layout for a class. Set and document classes use the object ID plus
        /// persisted attributes; a set reads the class's external table. Other classes get the
        /// stock revision columns only when base-class attributes are included or the class extends
        /// nothing.
        /// </summary>
        private static TableDefinition getTableDefinition(string dataSourceName, IClass wvClass, bool includeBaseClassAttributes)
        {
            ICoreObjectList<IAttribute> attrcollection = null;
            // With base-class attributes included, the class's full attribute list is used.
            // Otherwise the attribute list is fetched from the attribute provider by class ID
            // rather than taken from the class object.
            if (includeBaseClassAttributes)
                attrcollection = wvClass.Attributes;
            else
                attrcollection = ServiceProvider.GetRequiredService<IProviderAccess>().AttributeProvider.GetAttributesForClass(dataSourceName, wvClass.ID, false);
            List<ColumnDefinition> columndefinition = new List<ColumnDefinition>();
            string tableName = string.Empty;
            if (wvClass.IsAnyFlagSet(ClassFlags.Set | ClassFlags.Document))
            {
                columndefinition.Add(new ColumnDefinition("objectid", DataType.Int));
                // A document class reads rmobjectinstance followed by its ID, for example
                // rmobjectinstance7 for class 7. A set class, even one also flagged as a document,
                // reads its external table name.
                tableName = !wvClass.IsAnyFlagSet(ClassFlags.Set) ? "rmobjectinstance" + wvClass.ID.ToString() : wvClass.ExtTableName;
                foreach (IAttribute attr in attrcollection)
                {
                    // Only persisted attributes become columns, each with its own column name,
                    // database type, length and alias.
                    if (attr.IsPersisted)
                    {
                        columndefinition.Add(new ColumnDefinition(attr.ColumnName, attr.DBType, attr.DataLen, attr.Alias));
                    }
                }
                // The composite key column is added only when the class has a composite key and
                // the standard-indexes flag is also set.
                if (wvClass.HasCompositeKey && Common.FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.StandardIndexes))
                    columndefinition.Add(new ColumnDefinition("compositekeyid", DataType.Int));
            }
            else
            {
                columndefinition.Add(new ColumnDefinition("objectid", DataType.Int));
                // The stock revision columns are added only with the full layout or for a class
                // that extends nothing. An extended class read on its own gets only objectid plus
                // its own attributes.
                if (includeBaseClassAttributes || wvClass.ExtendsClassID == 0)
                {
                    columndefinition.Add(new ColumnDefinition("objectinstanceid", DataType.Int));
                    columndefinition.Add(new ColumnDefinition("revisionid", DataType.Int));
                    columndefinition.Add(new ColumnDefinition("revisiondate", DataType.DateTime));
                    columndefinition.Add(new ColumnDefinition("revisionby", DataType.AlphaString, 30));
                    columndefinition.Add(new ColumnDefinition("activestatus", DataType.Int));
                    var institutionService = ServiceProvider.GetRequiredService<IDataObjectHelper>().ServiceAccess.InstitutionService;
                    // Whether the institution column is added depends on the class's level-3
                    // setting, not only on the data source's.
                    if (institutionService.IsInstitutionalLevel3(dataSourceName, wvClass))
                    {
                        columndefinition.Add(new ColumnDefinition("institution", DataType.Int));
                    }
                }
                // An extended class read without its base-class attributes uses the
                // RMOBJECTINSTANCE_ table.
                if (!includeBaseClassAttributes && wvClass.ExtendsClassID > 0)
                    tableName = "rmobjectinstance_" + wvClass.ID.ToString();
                else
                    tableName = "rmobjectinstance" + wvClass.ID.ToString();
                foreach (IAttribute attr in attrcollection)
                {
                    if (attr.IsPersisted)
                    {
                        DataType ctype = new DataType();
                        long length = 0;
                        // Column names and types come from getColumnInfo rather than from the
                        // attribute's own column name.
                        string columnName = getColumnInfo(attr, out ctype, out length);
                        columndefinition.Add(new ColumnDefinition(columnName, ctype, length, attr.Alias));
                    }
                }
            }
            return new TableDefinition(tableName, columndefinition.ToArray());
        }

        /// <summary>
        /// The column name is the attribute's prefix followed by its ID.
        /// </summary>
        private static string getColumnInfo(IAttribute attribute, out DataType dbDataType, out long attrLength)
        {
            string Prefix = Meldanix.WorkView.Extensions.Extensions.AttributePrefix(attribute);
            dbDataType = Meldanix.WorkView.Extensions.Extensions.AttributeDataType(attribute);
            attrLength = attribute.DataLen;
            // If AttributePrefix returned "tk" for attribute 12, the column would be tk12, which
            // setupAndPurge sorts into its text list.
            return Prefix + attribute.ID.ToString();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The trace sink handed to the WCF invoke helper and the proxy cache. Ordinary messages go
        /// to the logger at Information level under a fixed profile name, and errors go to the
        /// error viewer.
        /// </summary>
        public class WorkViewWCFTrace : IWorkflowTraceByRef
        {
            #region IWorkflowTraceByRef Members

            public void Write(string message, params object[] args)
            {
                Meldanix.Logging.Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Information, "WorkView", message, args);
            }

            public void WriteError(string message, params object[] args)
            {
                ErrorViewerWriter.WriteMessage(message, args);
            }

            #endregion
        }

        #endregion

        #region UnitySerializer

        public class UnitySerializer
        {
            #region ExternalObjectDeserializer

            /// <summary>
            /// Public and static. The static constructor sets it before any member of
            /// UnitySerializer is first used.
            /// </summary>
            public static ElementDeserializer<ExternalObject> ExternalObjectDeserializer;

            /// <summary>
            /// Deserializing attribute values needs an ExternalObjectDeserializerState with both
            /// Session and Class set.
            /// </summary>
            static UnitySerializer()
            {
                // ID is copied straight from the element. Values is built by the callback, which
                // needs the state object passed to CreateFromElement.
                ExternalObjectDeserializer =
                    ElementSerializerFactory.BuildDeserializer<ExternalObject>()
                                            .SetProperty("ID")
                                            .SetFromValue("Values", (eo, list, state) => {
                                                      // The state is cast with as, so deserializing
                                                      // without an ExternalObjectDeserializerState throws
                                                      // NullReferenceException here.
                                                      var externaldeserializerstate = state as ExternalObjectDeserializerState;
                                                      eo.Values = UnitySerializer.DeserializeAttributeValueList(externaldeserializerstate.Session.BadCast(),
                                                                                                                externaldeserializerstate.Class, list);
                                                  })
                                            .CreateDeserializer();
            }

            /// <summary>
            /// Carries the session and class into the Values callback. The class decides which
            /// attributes a value's name can match.
            /// </summary>
            public class ExternalObjectDeserializerState
            {
                public ISession Session
                {
                    get;
                    set;
                }

                public IClass Class
                {
                    get;
                    set;
                }
            }

            #endregion

            #region IObject

            /// <summary>
            /// Serializes an object for scripts, with dates as epoch numbers. BaseClassID appears
            /// only when there is a base class.
            /// </summary>
            public static Element Serialize(IObject wvObject)
            {
                var retVal = new Element("Object");
                // The base properties are written first, then the attribute values nested as an
                // ElementList.
                var props = retVal.Properties;

                // Base properties
                props.Add("ID", wvObject.ID);
                props.Add("Name", wvObject.Name);
                props.Add("ClassID", wvObject.ClassID);

                if (wvObject.BaseClass != null)
                {
                    props.Add("BaseClassID", wvObject.BaseClass.ID);
                }

                props.Add("IsNew", wvObject.IsNewObject);

                props.Add("CreatedBy", wvObject.CreatedBy);
                // Dates go out as epoch numbers through Utility, which is the public utility
                // aliased at the top of the file.
                props.Add("CreatedDate", Utility.DateTimeToEpoch(wvObject.CreatedDate));
                props.Add("RevisionBy", wvObject.RevisionBy);
                props.Add("RevisionDate", Utility.DateTimeToEpoch(wvObject.RevisionDate));
                // ActiveStatus is converted to a long so scripts see it as a number.
                props.Add("ActiveStatus", Convert.ToInt64(wvObject.ActiveStatus));

                // Attribute values
                var attributeValues = Serialize(wvObject.AttributeValues);
                props.Add("AttributeValues", attributeValues);

                return retVal;
            }

            /// <summary>
            /// The same as the overload above, except the given values go under
            /// ModifiedAttributeValues instead of AttributeValues.
            /// </summary>
            public static Element Serialize(IObject wvObject, IEnumerable<IAttributeValue> attributeValues)
            {
                var retVal = new Element("Object");
                var props = retVal.Properties;

                // Base properties
                props.Add("ID", wvObject.ID);
                props.Add("Name", wvObject.Name);
                props.Add("ClassID", wvObject.ClassID);

                if (wvObject.BaseClass != null)
                {
                    props.Add("BaseClassID", wvObject.BaseClass.ID);
                }

                props.Add("IsNew", wvObject.IsNewObject);

                props.Add("CreatedBy", wvObject.CreatedBy);
                props.Add("CreatedDate", Utility.DateTimeToEpoch(wvObject.CreatedDate));
                props.Add("RevisionBy", wvObject.RevisionBy);
                props.Add("RevisionDate", Utility.DateTimeToEpoch(wvObject.RevisionDate));
                props.Add("ActiveStatus", Convert.ToInt64(wvObject.ActiveStatus));

                // Attribute values
                var attributeValuesElementList = Serialize(attributeValues);
                props.Add("ModifiedAttributeValues", attributeValuesElementList);

                return retVal;
            }

            #endregion

            #region IAttributeValueList

            public static ElementList Serialize(IEnumerable<IAttributeValue> attributeValueList)
            {
                var attributesElement = new ElementList("AttributeValueList");
                // Each value becomes one element, in input order. An empty sequence gives an empty
                // list.
                foreach (var attrValue in attributeValueList)
                {
                    var attrElement = Serialize(attrValue);
                    attributesElement.AddFast(attrElement);
                }

                return attributesElement;
            }

            #endregion

            #region IAttributeValue

            /// <summary>
            /// Writes the typed value for the attribute type and always writes the generic Value
            /// too. Blank dates leave out their typed property.
            /// </summary>
            public static Element Serialize(IAttributeValue attrValue)
            {
                var attrElement = new Element("AttributeValue");
                var props = attrElement.Properties;

                var attr = attrValue.Attribute;
                attrElement.SetProperty("AttributeID", attr.ID);
                attrElement.SetProperty("Name", attr.Name);
                attrElement.SetProperty("ClassID", attr.ClassID);
                // IsBlank is always written, so a reader can tell a blank value from one whose
                // typed property is simply missing.
                attrElement.SetProperty("IsBlank", attrValue.IsBlank);

                var type = attr.Type;

                switch (type)
                {
                    case AttributeType.AlphaString:
                    case AttributeType.Memo:
                    case AttributeType.EncryptedAlpha:
                    case AttributeType.Unspecified:
                        // String types write the raw Value as StringValue. Value is written again
                        // below under its own name.
                        attrElement.SetProperty("StringValue", attrValue.Value);
                        break;
                    case AttributeType.Integer:
                    case AttributeType.WholeNumber:
                        var attrValueInt = attrValue as AttributeValueInteger;
                        // An attribute value of the wrong runtime type for its attribute type
                        // fails the guard here.
                        Guard.VerifyArgumentNotNull(attrValueInt, "AttributeValueInteger");
                        // Integer and whole-number values are taken from the typed ActualValue.
                        attrElement.SetProperty("IntegerValue", attrValueInt.ActualValue);
                        break;
                    case AttributeType.DateTime:
                        var attrValueDateTime = attrValue as AttributeValueDateTime;
                        Guard.VerifyArgumentNotNull(attrValueDateTime, "AttributeValueDateTime");
                        if (!attrValueDateTime.IsBlank)
                        {
                            long dateTimeEpoch = Utility.DateTimeToEpoch(attrValueDateTime.ActualValue);
                            attrElement.SetProperty("DateTimeValue", dateTimeEpoch);
                        }
                        break;
                    case AttributeType.Date:
                        var attrValueDate = attrValue as AttributeValueDate;
                        Guard.VerifyArgumentNotNull(attrValueDate, "AttributeValueDate");
                        if (!attrValueDate.IsBlank)
                        {
                            long dateEpoch = Utility.DateTimeToEpoch(attrValueDate.ActualValue);
                            attrElement.SetProperty("DateValue", dateEpoch);
                        }
                        break;
                    case AttributeType.Currency:
                        var attrValueCurrency = attrValue as AttributeValueCurrency;
                        Guard.VerifyArgumentNotNull(attrValueCurrency, "AttributeValueCurrency");
                        attrElement.SetProperty("CurrencyValue", attrValueCurrency.ActualValue);
                        break;
                    case AttributeType.Boolean:
                        var attrValueBoolean = attrValue as AttributeValueBoolean;
                        Guard.VerifyArgumentNotNull(attrValueBoolean, "AttributeValueBoolean");
                        // Booleans are written as numbers: true becomes 1 and false becomes 0.
                        attrElement.SetProperty("BooleanValue", Convert.ToInt64(attrValueBoolean.ActualValue));
                        break;
                    case AttributeType.FloatingPoint:
                        var attrValueFloat = attrValue as AttributeValueFloat;
                        Guard.VerifyArgumentNotNull(attrValueFloat, "AttributeValueFloat");
                        attrElement.SetProperty("FloatingPointValue", attrValueFloat.ActualValue);
                        break;
                    case AttributeType.Decimal:
                        var attrValueDecimal = attrValue as AttributeValueDecimal;
                        Guard.VerifyArgumentNotNull(attrValueDecimal, "AttributeValueDecimal");
                        attrElement.SetProperty("DecimalValue", attrValueDecimal.ActualValue);
                        break;
                    case AttributeType.Relationship:
                        var attrValueRelationship = attrValue as AttributeValueRelationship;
                        Guard.VerifyArgumentNotNull(attrValueRelationship, "AttributeValueRelationship");
                        attrElement.SetProperty("RelationshipValue", attrValueRelationship.ActualValue);
                        break;
                    case AttributeType.Document:
                        var attrValueDocument = attrValue as AttributeValueDocument;
                        Guard.VerifyArgumentNotNull(attrValueDocument, "AttributeValueDocument");
                        attrElement.SetProperty("DocumentValue", attrValueDocument.ActualValue);
                        break;
                    default:
                        break;
                }

                // Value is written for every type, including types the switch does not handle.
                attrElement.SetProperty("Value", attrValue.Value);

                return attrElement;
            }

            /// <summary>
            /// Attribute values are matched to the class by name, and names the class lacks are
            /// skipped. A missing typed property leaves the value null.
            /// </summary>
            public static Meldanix.WorkView.Core.AttributeValueList DeserializeAttributeValueList(ISession session, IClass wvClass, ElementList elementList)
            {
                var attrValueList = new Meldanix.WorkView.Core.AttributeValueList();

                foreach (Element attrValueElement in elementList)
                {
                    var props = attrValueElement.Properties;
                    var name = props["Name"].ToString();
                    // Matching is by attribute name, so a value whose name the class does not use
                    // is dropped at the next check.
                    var attr = wvClass.Attributes.Find(name);

                    if (attr == null)
                        continue;

                    object value = null;

                    switch (attr.Type)
                    {
                        case AttributeType.AlphaString:
                        case AttributeType.Memo:
                        case AttributeType.EncryptedAlpha:
                        case AttributeType.Unspecified:
                            // String types read only StringValue. The generic Value is used only
                            // for types not listed.
                            value = props["StringValue"] as string;
                            break;
                        case AttributeType.Integer:
                        case AttributeType.WholeNumber:
                            if (attrValueElement.ContainsProperty("IntegerValue"))
                            {
                                // Typed values are read only when present. A missing property
                                // leaves value null, and CreateAttributeValue receives that null
                                // as it is.
                                value = Convert.ToInt64(props["IntegerValue"]);
                            }
                            break;
                        case AttributeType.DateTime:
                            if (attrValueElement.ContainsProperty("DateTimeValue"))
                            {
                                // The epoch number is turned back into a DateTime, reversing the
                                // serializer above.
                                value = Utility.EpochToDateTime(Convert.ToInt64(props["DateTimeValue"]));
                            }
                            break;
                        case AttributeType.Date:
                            if (attrValueElement.ContainsProperty("DateValue"))
                            {
                                value = Utility.EpochToDateTime(Convert.ToInt64(props["DateValue"]));
                            }
                            break;
                        case AttributeType.Boolean:
                            if (attrValueElement.ContainsProperty("BooleanValue"))
                            {
                                // Any nonzero number reads as true: 1 and 2 both give true, and 0
                                // gives false.
                                value = Convert.ToBoolean(Convert.ToInt64(props["BooleanValue"]));
                            }
                            break;
                        case AttributeType.Currency:
                            if (attrValueElement.ContainsProperty("CurrencyValue"))
                            {
                                // Currency and decimal values are both read as decimal, while
                                // floating-point values are read as double.
                                value = Convert.ToDecimal(props["CurrencyValue"]);
                            }
                            break;
                        case AttributeType.FloatingPoint:
                            if (attrValueElement.ContainsProperty("FloatingPointValue"))
                            {
                                value = Convert.ToDouble(props["FloatingPointValue"]);
                            }
                            break;
                        case AttributeType.Decimal:
                            if (attrValueElement.ContainsProperty("DecimalValue"))
                            {
                                value = Convert.ToDecimal(props["DecimalValue"]);
                            }
                            break;
                        case AttributeType.Relationship:
                            if (attrValueElement.ContainsProperty("RelationshipValue"))
                            {
                                value = Convert.ToInt64(props["RelationshipValue"]);
                            }
                            break;
                        case AttributeType.Document:
                            if (attrValueElement.ContainsProperty("DocumentValue"))
                            {
                                value = Convert.ToInt64(props["DocumentValue"]);
                            }
                            break;
                        default:
                            // Types not listed fall back to the generic Value property.
                            value = props["Value"];
                            break;
                    }

                    // Each value is created in the session for the matched attribute and added in
                    // the element list's order.
                    IAttributeValue attrValue = AttributeValue.CreateAttributeValue(session, attr, value);
                    attrValueList.Add(attrValue);
                }

                return attrValueList;
            }

            #endregion
        }

        #endregion
    }
}
