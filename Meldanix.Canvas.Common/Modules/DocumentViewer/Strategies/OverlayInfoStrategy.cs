using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    /// <summary>
    /// Determines if the document has an overlay.
    /// </summary>
    public class OverlayInfoStrategy : IInitializerStrategy
    {
        private readonly IOverlayProvider _overlayProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayInfoStrategy"/> class.
        /// </summary>
        public OverlayInfoStrategy(IOverlayProvider overlayProvider)
        {
            Guard.VerifyArgumentNotNull(overlayProvider);

            this._overlayProvider = overlayProvider;
        }

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "ois";

        /// <summary>
        /// Overlay information.
        /// </summary>
        /// <param name="dataProvider">Data provider.</param>
        /// <returns>Overlay  information.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            // The strategy copies only the two flags; the provider decides both of them.
            var overlayInformation = this._overlayProvider.GetOverlayInformation(dataProvider.Rendition);

            // Note the constructor order on OverlayInformation is canToggle, then hasOverlay; here
            // they are set by name.
            var properties = new OverlayInfoProperties
            {
                HasOverlay = overlayInformation.HasOverlay,
                CanToggle = overlayInformation.CanToggle
            };

            return properties;
        }
    }
}
