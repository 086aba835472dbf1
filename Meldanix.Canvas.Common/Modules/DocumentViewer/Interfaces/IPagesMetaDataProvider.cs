/*
 * Supplies page metadata for initialization: the page count and the blank pages as long values,
 * both depending on the viewer type. PagesMetaDataStrategy receives this provider, and the text
 * initializer passes Text as the viewer type.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IPagesMetaDataProvider
    {
        long GetPageCount(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType);
        IEnumerable<long> GetBlankPages(InitializationStrategyDataProvider dataProvider, UnityViewerType viewerType);
    }
}
