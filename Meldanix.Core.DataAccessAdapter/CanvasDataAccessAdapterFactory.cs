/*
 * Builds canvas adapters. The one-argument Create makes a CanvasContext and both the grid and
 * layout blob stores for the same data source name. The four-argument Create takes each part
 * ready-made.
 */
using Meldanix.Core.Data.Canvas;
using Meldanix.Core.Infrastructure;
using FenteLor;
namespace Meldanix.Core.DataAccessAdapter
{
    public class CanvasDataAccessAdapterFactory : ICanvasDataAccessFactory
    {
        public ICanvasDataAccess Create(string dataSourceName)
        {
            return Create(
                dataSourceName,
                CanvasContext.Create(dataSourceName),
                BlobDataAccessFactory.Instance.Create<cvsusrgriddata>(dataSourceName),
                BlobDataAccessFactory.Instance.Create<cvsuserlayoutdata>(dataSourceName));
        }

        public ICanvasDataAccess Create(
            string dataSourceName,
            ICanvasContext context,
            IBlobDataAccess<cvsusrgriddata> cvsUsrGridDataBlob,
            IBlobDataAccess<cvsuserlayoutdata> cvsUserLayoutDataBlob)
        {
            return new CanvasDataAccessAdapter(
                dataSourceName, 
                context, 
                cvsUsrGridDataBlob, 
                cvsUserLayoutDataBlob);
        }


    }
}
