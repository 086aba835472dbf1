using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Fetches the document's first page as the viewer shows it and hands it to the client as a
    /// pooled file: the model holds the file's id and name.
    /// </summary>
    public class DefaultPageDataStrategy : IInitializerStrategy
    {
        private readonly IDefaultPageDataProvider _pageDataProvider;

        private readonly long _contentType;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "pd";

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultPageDataStrategy"/> class.
        /// </summary>
        /// <param name="pageDataProvider">Page data provider.</param>
        /// <param name="contentType">The content type asked of the provider; 0 is the provider's default.</param>
        public DefaultPageDataStrategy(IDefaultPageDataProvider pageDataProvider, long contentType = 0L)
        {
            Guard.VerifyArgumentNotNull(pageDataProvider, nameof(pageDataProvider));

            this._pageDataProvider = pageDataProvider;
            this._contentType = contentType;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>A model with the pooled file's id and name.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var pageData = this._pageDataProvider.GetDefaultPageData(dataProvider, this._contentType);

            var extension = pageData.GeneralProperties.Extension;
            var fileName = string.IsNullOrEmpty(extension)
                ? dataProvider.Rendition.Document.NameLocalized
                : dataProvider.Rendition.Document.NameLocalized + "." + extension;

            // The pool owns the stream from here on; the client fetches it by the id.
            var streamedFile = new StreamedFile(pageData.Stream, fileName);
            StreamService.AddStreamedFileToPool(streamedFile);

            var model = new ModelBase();
            model.SetValue("FileId", streamedFile.Id.ToString());
            model.SetValue("FileName", fileName);
            return model;
        }
    }
}
