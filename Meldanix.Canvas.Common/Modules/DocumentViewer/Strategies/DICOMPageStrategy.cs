using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
    /// <summary>
    /// Gives the DICOM viewers the address the study is shown from.
    /// </summary>
    public class DICOMPageStrategy : IInitializerStrategy
    {
        private readonly IDICOMProvider _dicomProvider;

        /// <summary>
        /// Strategy name.
        /// </summary>
        public string Name => "dicom";

        /// <summary>
        /// Initializes a new instance of the <see cref="DICOMPageStrategy"/> class.
        /// </summary>
        /// <param name="dicomProvider">Builds the viewer address.</param>
        public DICOMPageStrategy(IDICOMProvider dicomProvider)
        {
            Guard.VerifyArgumentNotNull(dicomProvider, nameof(dicomProvider));

            this._dicomProvider = dicomProvider;
        }

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>A model with the viewer address under "Uri".</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var model = new ModelBase();
            model.SetValue("Uri", this._dicomProvider.GetUri(dataProvider));
            return model;
        }
    }
}
