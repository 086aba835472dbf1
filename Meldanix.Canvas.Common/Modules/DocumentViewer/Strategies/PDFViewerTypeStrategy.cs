using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using System.Linq;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Strategies
{
    /// <summary>
    /// Determines if the document has notes and sets the Document viewer properties accordingly
    /// </summary>
    public class PDFViewerTypeStrategy : IInitializerStrategy
    {
        /// <summary>
        /// Strategy name
        /// </summary>
        public string Name => "pdfvts";

        /// <summary>
        /// Execute the strategy.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <returns>Document viewer properties.</returns>
        public ModelBase Execute(InitializationStrategyDataProvider dataProvider)
        {
            // No Guard check is made here; a null Rendition or a null Notes simply means no notes.
            var isNoteExist = false;

            //Determine if Notes exist and update that property in the Viewer properties accordingly
            if (dataProvider.Rendition != null && dataProvider.Rendition.Notes != null && dataProvider.Rendition.Notes.Count() > 0)
            {
                isNoteExist = true;
            }

            var properties = new PDFViewerTypeModel
            {
                IsNoteExist = isNoteExist
            };
            return properties;
        }
    }
}
