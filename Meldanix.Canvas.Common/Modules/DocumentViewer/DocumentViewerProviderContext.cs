
namespace Meldanix.Canvas.Common.Modules.DocumentViewer
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Holds every provider the viewer modules and initializers need. The constructor assigns them
    /// as given, with no null checks, so a consumer may receive a null provider.
    /// </summary>
    public class DocumentViewerProviderContext
    {
        /// <summary>
        /// Gets the collaboration provider.
        /// </summary>
        /// <value>
        /// The collaboration provider.
        /// </value>
        public ICollaborationProvider CollaborationProvider { get; private set; }

        /// <summary>
        /// Gets the license provider.
        /// </summary>
        /// <value>
        /// The license provider.
        /// </value>
        public ILicenseProvider LicenseProvider { get; private set; }

        /// <summary>
        /// Gets the lock provider.
        /// </summary>
        /// <value>
        /// The lock provider.
        /// </value>
        public ILockProvider LockProvider { get; private set; }

        /// <summary>
        /// Gets the logging provider.
        /// </summary>
        /// <value>
        /// The logging provider.
        /// </value>
        public ILoggingProvider LoggingProvider { get; private set; }

        /// <summary>
        /// Gets the note provider.
        /// </summary>
        /// <value>
        /// The note provider.
        /// </value>
        public INoteProvider NoteProvider { get; private set; }

        /// <summary>
        /// Gets the page data provider.
        /// </summary>
        /// <value>
        /// The page data provider.
        /// </value>
        public IDefaultPageDataProvider PageDataProvider { get; private set; }

        /// <summary>
        /// Gets the pages meta data provider.
        /// </summary>
        /// <value>
        /// The pages meta data provider.
        /// </value>
        public IPagesMetaDataProvider PagesMetaDataProvider { get; private set; }

        /// <summary>
        /// Gets the permission provider.
        /// </summary>
        /// <value>
        /// The permission provider.
        /// </value>
        public IPermissionProvider PermissionProvider { get; private set; }

        /// <summary>
        /// Gets the records management provider.
        /// </summary>
        /// <value>
        /// The records management provider.
        /// </value>
        public IRecordsManagementProvider RecordsManagementProvider { get; private set; }

        /// <summary>
        /// Gets the document retention provider.
        /// </summary>
        /// <value>
        /// The document retention provider.
        /// </value>
        public IDocumentRetentionProvider DocumentRetentionProvider { get; private set; }

        /// <summary>
        /// Gets the rendition provider.
        /// </summary>
        /// <value>
        /// The rendition provider.
        /// </value>
        public IRenditionProvider RenditionProvider { get; private set; }

        /// <summary>
        /// Gets the user provider.
        /// </summary>
        /// <value>
        /// The user provider.
        /// </value>
        public IUserProvider UserProvider { get; private set; }

        /// <summary>
        /// Gets the WOPI provider.
        /// </summary>
        /// <value>
        /// The WOPI provider.
        /// </value>
        public IWopiProvider WopiProvider { get; private set; }

        /// <summary>
        /// Gets the DICOM provider.
        /// </summary>
        /// <value>
        /// The DICOM provider.
        /// </value>
        public IDICOMProvider DICOMProvider { get; private set; }

        /// <summary>
        /// Gets the user option provider.
        /// </summary>
        /// <value>
        /// The user option provider.
        /// </value>
        public IUserOptionProvider UserOptionProvider { get; private set; }

        /// <summary>
        /// Gets the system settings provider.
        /// </summary>
        /// <value>
        /// The system settings provider.
        /// </value>
        public ISystemSettingsProvider SystemSettingsProvider { get; private set; }

        /// <summary>
        /// Gets the Google provider.
        /// </summary>
        /// <value>
        /// The Google provider.
        /// </value>
        public IGoogleProvider GoogleProvider { get; private set; }

        /// <summary>
        /// Gets the Geolocation Map State Provider
        /// </summary>
        /// <value>
        /// The Geolocation Map State Provider
        /// </value>
        public IGeolocationMapStateProvider GeolocationMapStateProvider { get; private set; }

        /// <summary>
        /// Gets the overlay values provider.
        /// </summary>
        /// <value>
        /// The overlay values provider.
        /// </value>
        public IOverlayProvider OverlayProvider { get; private set; }

        /// <summary>
        /// Gets the script hook provider.
        /// </summary>
        /// <value>
        /// The script hook provider.
        /// </value>
        public IScriptHookProvider ScriptHookProvider { get; private set; }

        /// <summary>
        /// Gets the signature provider.
        /// </summary>
        /// <value>
        /// The signature provider.
        /// </value>
        public ISignatureProvider SignatureProvider { get; private set; }

        /// <summary>
        /// Gets the xml stylesheet provider.
        /// </summary>
        /// <value>
        /// The Xml style sheet provider.
        /// </value>
        public IXmlStyleSheetProvider XmlStyleSheetProvider { get; private set; }

        /// <param name="collaborationProvider">The collaboration provider.</param>
        /// <param name="licenseProvider">The license provider.</param>
        /// <param name="lockProvider">The lock provider.</param>
        /// <param name="loggingProvider">The logging provider.</param>
        /// <param name="noteProvider">The note provider.</param>
        /// <param name="pageDataProvider">The page data provider.</param>
        /// <param name="pagesMetaDataProvider">The pages meta data provider.</param>
        /// <param name="permissionProvider">The permission provider.</param>
        /// <param name="recordsManagementProvider">The records management provider.</param>
        /// <param name="documentRetentionProvider">The document retention provider.</param>
        /// <param name="renditionProvider">The rendition provider.</param>
        /// <param name="userProvider">The user provider.</param>
        /// <param name="wopiProvider">The WOPI provider.</param>
        /// <param name="dicomProvider">The DICOM provider.</param>
        /// <param name="userOptionProvider">The user option provider.</param>
        /// <param name="systemSettingsProvider">The system settings provider.</param>
        /// <param name="googleProvider">The Google provider.</param>
        /// <param name="mapStateProvider">The Map State Provider.</param>
        /// <param name="overlayProvider">The overlay provider.</param>
        /// <param name="hookProvider">The script hook provider.</param>
        /// <param name="signatureProvider">The signature provider.</param>
        /// <param name="xmlStyleSheetProvider">The xml style sheet provider.</param>
        public DocumentViewerProviderContext(
            ICollaborationProvider collaborationProvider,
            ILicenseProvider licenseProvider,
            ILockProvider lockProvider,
            ILoggingProvider loggingProvider,
            INoteProvider noteProvider,
            IDefaultPageDataProvider pageDataProvider,
            IPagesMetaDataProvider pagesMetaDataProvider,
            IPermissionProvider permissionProvider,
            IRecordsManagementProvider recordsManagementProvider,
            IDocumentRetentionProvider documentRetentionProvider,
            IRenditionProvider renditionProvider,
            IUserProvider userProvider,
            IWopiProvider wopiProvider,
            IDICOMProvider dicomProvider,
            IUserOptionProvider userOptionProvider,
            ISystemSettingsProvider systemSettingsProvider,
            IGoogleProvider googleProvider,
            IGeolocationMapStateProvider mapStateProvider,
            IOverlayProvider overlayProvider,
            IScriptHookProvider hookProvider,
            ISignatureProvider signatureProvider,
            IXmlStyleSheetProvider xmlStyleSheetProvider)
        {
            // Each property has a private setter and is set only here, so the set of providers
            // stays fixed for the life of the context.
            CollaborationProvider = collaborationProvider;
            LicenseProvider = licenseProvider;
            LockProvider = lockProvider;
            LoggingProvider = loggingProvider;
            NoteProvider = noteProvider;
            PageDataProvider = pageDataProvider;
            PagesMetaDataProvider = pagesMetaDataProvider;
            PermissionProvider = permissionProvider;
            RecordsManagementProvider = recordsManagementProvider;
            DocumentRetentionProvider = documentRetentionProvider;
            RenditionProvider = renditionProvider;
            UserProvider = userProvider;
            WopiProvider = wopiProvider;
            DICOMProvider = dicomProvider;
            UserOptionProvider = userOptionProvider;
            SystemSettingsProvider = systemSettingsProvider;
            GoogleProvider = googleProvider;
            GeolocationMapStateProvider = mapStateProvider;
            OverlayProvider = overlayProvider;
            ScriptHookProvider = hookProvider;
            SignatureProvider = signatureProvider;
            XmlStyleSheetProvider = xmlStyleSheetProvider;
        }
    }
}
