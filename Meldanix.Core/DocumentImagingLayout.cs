/*
 * Wraps a stored layout-selection record holding a user number, a context type and the chosen
 * layout. Two static entry points each create a data-access service for the named data source. The
 * first reads the selected layout for a user and context. The second builds a new wrapper from its
 * arguments and hands it to the service to save. The context enum is cast to long to match the
 * stored column.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class DocumentImagingLayout : CoreDataObjectContainerDataSourceBased<unityimglayouts>
    {
        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public long Context
        {
            get { return dataObject.contexttype; }
            set { dataObject.contexttype = value; }
        }

        public long SelectedLayout
        {
            get { return dataObject.selectedlayout; }
            set { dataObject.selectedlayout = value; }
        }

        public static DocumentImagingLayout GetSelectedLayoutByContext(string datasourceName, long userNum, Common.Core.Scanning.DocumentImagingLayout.LayoutContext layoutContext)
        {
            return Data.DocumentImagingLayoutDataAccessRegistry.Instance.GetService().Create(
                datasourceName).GetSelectedLayoutByContext(userNum, (long) layoutContext);
        }

        public static void SaveSelectedLayoutByContext(string datasourceName, long userNum,
            Common.Core.Scanning.DocumentImagingLayout.LayoutContext layoutContext, long selectedLayout)
        {
            IDocumentImagingLayoutDataAccess da = Data.DocumentImagingLayoutDataAccessRegistry.Instance.GetService().Create(datasourceName);
            // Saving always builds a fresh object instead of loading the existing one; whether the
            // service inserts or updates is decided inside SaveSelectedLayoutByContext.
            var layout = new DocumentImagingLayout
            {
                UserID = userNum,
                Context = (long) layoutContext,
                SelectedLayout = selectedLayout
            };
            da.SaveSelectedLayoutByContext(layout);
        }
    }
}
