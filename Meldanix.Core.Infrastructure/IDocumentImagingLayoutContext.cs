/*
 * Declares reading a user's selected layout for a layout context as an AggregateDataObject. It
 * also declares existence check, update and insert of unityimglayouts records, all returning bool.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocumentImagingLayoutContext
    {
        AggregateDataObject GetSelectedLayoutByContext(long userNum, long layoutContextNum);
        bool ExistSelectedLayout(unityimglayouts unityImgLayouts);
        bool UpdatedSelectedLayout(unityimglayouts unityImgLayouts);
        bool InsertedSelectedLayout(unityimglayouts unityImgLayouts);
    }
}
