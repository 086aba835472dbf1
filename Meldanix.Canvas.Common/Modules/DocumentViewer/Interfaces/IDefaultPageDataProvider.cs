/*
 * Returns default page data for a document being initialized. Calls made through this interface
 * that omit contentType pass 0.
 */
using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IDefaultPageDataProvider
    {
        PageData GetDefaultPageData(InitializationStrategyDataProvider dataProvider, long contentType = 0L);
    }
}
