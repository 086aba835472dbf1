using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core.Wopi;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    /// <summary>
    /// Information about a document to help support the wopi viewer.
    /// </summary>
    internal sealed class WopiPageStrategy : IInitializerStrategy
    {
        private readonly IWopiProvider _wopiProvider;

        /// <summary>
        ///  Constructor.
        /// </summary>
        /// <param name="wopiProvider">Path to doc provider.</param>
        public WopiPageStrategy(IWopiProvider wopiProvider)
        {
            Guard.VerifyArgumentNotNull(wopiProvider, nameof(wopiProvider));

            this._wopiProvider = wopiProvider;
        }

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "wp";

        /// <summary>
        /// Executes strategy.
        /// </summary>
        /// <param name="dataProvider">Strategy data provider.</param>
        /// <returns>Model.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var rendition = dataProvider.Rendition;

            // The full view-action URL is built for the rendition. Only AbsoluteUri is sent on, so
            // the provider must return an absolute URI.
            var uri = this._wopiProvider.GetURI(dataProvider.Rendition, DiscoveryActions.View, WopiUrlType.FullUrl);
            var wopiPageDataModel = new WopiPageDataModel
            {
                URI = uri.AbsoluteUri,
                IsReadOnly = this._wopiProvider.IsReadOnly(rendition)
            };

            return wopiPageDataModel;
        }
    }
}
