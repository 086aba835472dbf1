using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Gives the geolocation viewer the map state stored in the rendition.
    /// </summary>
    public class GeolocationMapStateDisplayStrategy : IInitializerStrategy
    {
        private readonly IGeolocationMapStateProvider _mapStateProvider;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "gms";

        /// <summary>
        /// Initializes a new instance of the <see cref="GeolocationMapStateDisplayStrategy"/> class.
        /// </summary>
        /// <param name="mapStateProvider">Reads the map state of a rendition.</param>
        public GeolocationMapStateDisplayStrategy(IGeolocationMapStateProvider mapStateProvider)
        {
            Guard.VerifyArgumentNotNull(mapStateProvider, nameof(mapStateProvider));

            this._mapStateProvider = mapStateProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>A model with the map state XML under "MapState".</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var model = new ModelBase();
            model.SetValue("MapState", this._mapStateProvider.GetMapStateXML(dataProvider.Rendition));
            return model;
        }
    }
}
