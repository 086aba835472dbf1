using System;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer
{
    /// <summary>
    /// A module that contains the logic to support the DocumentViewer
    /// </summary>
    public class DocumentViewerModule
    {
        private readonly InitializerFactory _factory;

        private readonly DocumentViewerProviderContext _providerContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewerModule" /> class.
        /// </summary>
        /// <param name="providerContext">The provider context.</param>
        public DocumentViewerModule(DocumentViewerProviderContext providerContext)
        {
            Guard.VerifyArgumentNotNull(providerContext, nameof(providerContext));

            _providerContext = providerContext;

            // The factory gets the same context, so the initializers and the module share one set
            // of providers.
            _factory = new InitializerFactory(providerContext);
        }

        /// <summary>
        /// Gathers all the information needed to display the document revision.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>An element that backs the initializer model.</returns>
        public IElement Initialize(InitializationProperties properties)
        {
            // The shared factory chooses the initializer from the data provider. The other
            // Initialize variants below force a specific initializer.
            return InitializeCore(properties, dataProvider => _factory.GetInitializer(dataProvider));
        }

        /// <summary>
        /// Gathers all the information needed to display the office document .
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>An element that backs the initializer model.</returns>
        public IElement InitializeForOLE(InitializationProperties properties)
        {
            return InitializeCore(
                properties,
                dataProvider => new OleInitializer(dataProvider, _providerContext));
        }

        /// <summary>
        /// Gathers all the information needed to display a PDF for the purpose of signing.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public IElement InitializeForPDFSignature(InitializationProperties properties)
        {
            return InitializeCore(
                properties,
                dataProvider => new PDFSignatureInitializer(dataProvider, _providerContext));
        }

        /// <summary>
        /// Gathers all the information needed to display an MSG file for Outlook File Plugin.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="renderAsImage">Whether to render the file as a PDF or an image type</param>
        public IElement InitializeForOutlook(InitializationProperties properties, bool renderAsImage)
        {
            // Both Outlook initializers are typed as InitializerBase so the conditional expression
            // has one type.
            return InitializeCore(
                properties,
                dataProvider => renderAsImage ?
                    new OutlookImageInitializer(dataProvider, _providerContext) as InitializerBase :
                    new OutlookInitializer(dataProvider, _providerContext));
        }

        /// <summary>
        /// Gets a pageData for a file 
        /// </summary>
        /// <param name="properties">The properties</param>
        /// <returns>An IElement with fileid and filename</returns>
        public IElement GetPageData(InitializationProperties properties)
        {
            // Like InitializeCore, this path checks HasPermission before building page data.
            Guard.VerifyArgumentNotNull(properties);
            var dataProvider = InitializationStrategyDataProvider.CreateDataProvider(_providerContext.RenditionProvider, properties);
            if (!dataProvider.HasPermission)
            {
                return CreateNoPermissionElement();
            }

            var pageDataStrategy = new DefaultPageDataStrategy(_providerContext.PageDataProvider);

            return pageDataStrategy.Execute(dataProvider).BackingElement;
        }

        /// <summary>
        /// Gets the properties for Auto Display Keywords.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        /// <returns>Element with the Auto Display Keywords Properties.</returns>
        public IElement GetAutoDisplayKeywordsProperties(long documentID)
        {
            // These per-document queries use only the document ID, so revision and rendition IDs
            // keep whatever defaults InitializationProperties gives them.
            var initializationProperties = new InitializationProperties(documentID);
            var dataProvider = InitializationStrategyDataProvider.CreateDataProvider(_providerContext.RenditionProvider, initializationProperties);
            if (dataProvider.Rendition == null)
            {
                return CreateNoPermissionElement();
            }

            var autoDisplayKeywordsProperties = new AutoDisplayKeywordsStrategy();
            return autoDisplayKeywordsProperties.Execute(dataProvider).BackingElement;
        }

        /// <summary>
        /// Gets the revision properties.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        /// <returns>Element with the ist of Revision Properties.</returns>
        public IElement GetRevisionProperties(long documentID)
        {
            var initializationProperties = new InitializationProperties(documentID);
            var dataProvider = InitializationStrategyDataProvider.CreateDataProvider(_providerContext.RenditionProvider, initializationProperties);
            if (dataProvider.Rendition == null)
            {
                return CreateNoPermissionElement();
            }

            var revisionProperties = new RevisionInfoStrategy(_providerContext.PermissionProvider);
            return revisionProperties.Execute(dataProvider).BackingElement;
        }

        /// <summary>
        /// Gets the Document Viewer's name properties.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        /// <returns>Element with the Document Viewer's name properties.</returns>
        public IElement GetDocumentViewerNameProperties(long documentID)
        {
            var initializationProperties = new InitializationProperties(documentID);
            var dataProvider = InitializationStrategyDataProvider.CreateDataProvider(
                _providerContext.RenditionProvider,
                initializationProperties);

            // If the rendition provider returns null, dataProvider.Rendition is null and an error
            // element is returned.
            if (dataProvider.Rendition == null)
            {
                return CreateNoPermissionElement();
            }

            var document = dataProvider.Rendition.Document;

            var documentName = new DocumentViewerNameProperties
            {
                DocumentName = document.NameLocalized,
                DocumentNameDecorated = document.DecoratedName
            };

            return documentName.BackingElement;
        }

        /// <summary>
        /// Gets Xml Style Sheets associated with a document.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        public IElementList GetXmlStyleSheets(long documentID)
        {
            var styleSheets = _providerContext.XmlStyleSheetProvider.GetXmlStyleSheets(documentID);

            var xmlDocumentPropertiesList = new ModelListBase<XmlDocumentProperties>();
            foreach (var styleSheet in styleSheets)
            {
                var xmlDocumentProperties = new XmlDocumentProperties
                {
                    Id = styleSheet.ID,
                    StyleSheetName = styleSheet.StyleName
                };

                xmlDocumentPropertiesList.Add(xmlDocumentProperties);
            }

            return xmlDocumentPropertiesList.GetBackingElementList("items");
        }

        /// <summary>
        /// Every initialize entry point goes through here, so the permission check runs before any
        /// initializer is built.
        /// </summary>
        private IElement InitializeCore(
            InitializationProperties properties,
            Func<InitializationStrategyDataProvider, InitializerBase> initializerFactory)
        {
            Guard.VerifyArgumentNotNull(properties);

            var dataProvider = InitializationStrategyDataProvider.CreateDataProvider(_providerContext.RenditionProvider, properties);
            // A denied user gets an error element, not an exception. That includes a missing
            // rendition or a deleted document without the right to view it.
            if (!dataProvider.HasPermission)
            {
                return CreateNoPermissionElement();
            }

            var initializer = initializerFactory(dataProvider);
            return initializer.Initialize();
        }

        private IElement CreateNoPermissionElement()
        {
            // The client reads the element names "ip" and "ie"; renaming them breaks that
            // contract.
            var rootElement = new Element("ip");
            var errorModel = new DocumentViewerErrorModel(string.Empty, Strings.GetString("STR_UC_NOVIEWPERMISSION"));
            rootElement.Properties.Add("ie", errorModel.BackingElement);
            return rootElement;
        }
    }
}
