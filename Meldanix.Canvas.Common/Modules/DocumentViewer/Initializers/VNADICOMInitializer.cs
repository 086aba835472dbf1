/*
 * Configures the VNADICOM viewer type: after DefaultInitializerBase's constructor runs, a
 * DICOMPageStrategy wrapping the context's DICOM provider is appended to Strategies.
 */
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers
{
    /// <summary>
    /// Sealed, so no subclass can add to this strategy set.
    /// </summary>
    public sealed class VNADICOMInitializer : DefaultInitializerBase
    {
        public VNADICOMInitializer(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
            : base(dataProvider, providerContext)
        {
            Strategies.Add(new DICOMPageStrategy(providerContext.DICOMProvider));
        }

        public override UnityViewerType UnityViewerType => UnityViewerType.VnaDicom;
    }
}
