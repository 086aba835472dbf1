/*
 * Exposes document viewer operations under Core\Viewer: each service method reads its inputs from
 * the request, hands them to a DocumentViewerModule or another helper, and adds the result to the
 * response under a fixed parameter name. Most methods obtain the module from ResolveModule, which
 * builds a fresh provider context on every call, so nothing is shared between requests handled
 * here. Saving goes through DocumentSaveModule and the permission check through DocumentHelper
 * instead, so overriding ResolveModule does not change them. The viewer initializers differ only
 * in which module entry point they call and, for Outlook, an extra renderAsImage flag.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;
using Meldanix.Core.Canvas;
using Meldanix.Canvas.Foundation.Services.Providers;

namespace Meldanix.Canvas.Foundation.Services
{
    [ServiceClass(typeof(CanvasFoundationProvider), @"Core\Viewer")]
    public class DocumentViewerServiceHandler : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod("Initialize")]
        [ServiceParameter("initProps", true)]
        [ServiceParameter("ip", true)]
        protected void Initialize()
        {
            // The initProps element is wrapped as InitializationProperties and the module's result
            // goes back as ip; the three other initializers below follow the same shape.
            var initProperties = new InitializationProperties(GetRequestElement("initProps"));
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("ip", documentViewerModule.Initialize(initProperties));
        }

        [ServiceMethod("InitializeOleViewer")]
        [ServiceParameter("initProps", true)]
        [ServiceParameter("ip", true)]
        protected void InitializeOleViewer()
        {
            var initProperties = new InitializationProperties(GetRequestElement("initProps"));
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("ip", documentViewerModule.InitializeForOLE(initProperties));
        }

        /// <summary>
        /// The ServiceMethod attribute gives the request name InitializePDFSignatureViewer, and the
        /// method runs the module's PDF signature initialization; the C# name InitializeImageViewer
        /// is not the name requests use.
        /// </summary>
        [ServiceMethod("InitializePDFSignatureViewer")]
        [ServiceParameter("initProps", true)]
        [ServiceParameter("ip", true)]
        protected void InitializeImageViewer()
        {
            var initProperties = new InitializationProperties(GetRequestElement("initProps"));
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("ip", documentViewerModule.InitializeForPDFSignature(initProperties));
        }

        [ServiceMethod("InitializeOutlookViewer")]
        [ServiceParameter("initProps", true)]
        [ServiceParameter("renderAsImage")]
        [ServiceParameter("ip", true)]
        protected void InitializerOutlookViewer()
        {
            var initProperties = new InitializationProperties(GetRequestElement("initProps"));
            // renderAsImage falls back to false when the request omits it and is passed unchanged
            // to InitializeForOutlook.
            bool renderAsImage = GetRequestProperty("renderAsImage", false);
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("ip", documentViewerModule.InitializeForOutlook(initProperties, renderAsImage));
        }

        [ServiceMethod("GetPageData")]
        [ServiceParameter("initProps", true)]
        [ServiceParameter("dpd", true)]
        protected void GetPageData()
        {
            // Page data is requested with the same initProps used for initialization, and the
            // answer is returned under dpd.
            var initProperties = new InitializationProperties(GetRequestElement("initProps"));
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("dpd", documentViewerModule.GetPageData(initProperties));
        }

        [ServiceMethod("GetDocumentName")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("documentNameProperties", true)]
        protected void GetDocumentName()
        {
            // -1 is the value used when documentID is absent from the request; it is passed to the
            // module as is.
            var documentId = GetRequestProperty("documentID", -1L);
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("documentNameProperties", documentViewerModule.GetDocumentViewerNameProperties(documentId));
        }

        /// <summary>
        /// Exposed as GetRevisionProperties; it returns the module's revision properties for the
        /// document under revisionProperties.
        /// </summary>
        [ServiceMethod("GetRevisionProperties")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("revisionProperties", true)]
        protected void GetRevisionCount()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("revisionProperties", documentViewerModule.GetRevisionProperties(documentId));
        }

        [ServiceMethod("GetAutoDisplayKeyWordsProperties")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("autoDisplayKeyWordsProperties", true)]
        protected void GetAutoDisplayKeyWordsProperties()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            var documentViewerModule = ResolveModule();
            SoaResponse.AddParameter("autoDisplayKeyWordsProperties", documentViewerModule.GetAutoDisplayKeywordsProperties(documentId));
        }

        [ServiceMethod("SaveDocument")]
        [ServiceParameter("saveState", true)]
        [ServiceParameter("docProps", true)]
        protected void SaveDocument()
        {
            // Saving builds its own DocumentSaveModule from the session instead of using
            // ResolveModule, and the response carries the saved document's properties as docProps.
            var saveState = new SaveStateModel(GetRequestElement("saveState"));
            var documentSaveModule = new DocumentSaveModule(Session);
            SoaResponse.AddParameter("docProps", documentSaveModule.Save(saveState).BackingElement);
        }

        [ServiceMethod("HasDocumentPermission")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("docPermission", true)]
        protected void HasDocumentPermission()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            // Permission is reported as whether GetDocument returns a document for this session:
            // null gives false, anything else true.
            var document = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, documentId, false, false);
            SoaResponse.AddParameter("docPermission", document != null);
        }

        [ServiceMethod("GetXmlStyleSheets")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("xmlStyleSheetList", true)]
        protected void GetXmlStyleSheets()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            // The style sheet list comes from a module created just for this call and is returned
            // unchanged.
            var xmlStyleSheetsList = ResolveModule().GetXmlStyleSheets(documentId);
            SoaResponse.AddParameter("xmlStyleSheetList", xmlStyleSheetsList);
        }
        #endregion

        #region Helper methods
        //Moved getting module to method so its easier to inject providers in tests
        protected virtual DocumentViewerModule ResolveModule()
        {
            // Every call constructs a new context holding all of the viewer providers; those given
            // Session are tied to the current request's session, and the rest are built without
            // it.
            var context = new DocumentViewerProviderContext(new CollaborationProvider(Session), new LicenseProvider(Session),
                                                            new LockProvider(), new LoggingProvider(), new NoteProvider(),
                                                            new PageDataProvider(), new PagesMetaDataProvider(),
                                                            new PermissionProvider(Session),
                                                            new RecordsManagementProvider(), new DocumentRetentionProvider(),
                                                            new RenditionProvider(Session), new UserProvider(Session),
                                                            new WopiProvider(Session), new DICOMProvider(),
                                                            new UserOptionProvider(Session), new SystemSettingsProvider(Session),
                                                            new GoogleProvider(Session),
                                                            new GeolocationMapStateProvider(), new OverlayProvider(), new ScriptHookProvider(),
                                                            new SignatureProvider(), new XmlStyleSheetProvider(Session));
            return new DocumentViewerModule(context);
        }
        #endregion
    }
}
