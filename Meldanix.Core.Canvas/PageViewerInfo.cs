/*
 * Wraps a userenvscreen row, exposing xlen and ylen as Width and Height; the static helpers make a
 * PageViewerDataAccess for the session's data source and call it.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas
{
    public class PageViewerInfo : CoreDataObjectContainerDataSourceBased<userenvscreen>
    {
        public PageViewerInfo()
            : base()
        {
        }
        /// <summary>
        /// Width comes from the row's xlen column.
        /// </summary>
        public long Width
        {
            get
            {
                return dataObject.xlen;
            }
        }

        /// <summary>
        /// Height comes from the row's ylen column.
        /// </summary>
        public long Height
        {
            get
            {
                return dataObject.ylen;
            }
        }

        /// <summary>
        /// Returns whatever the workstation-and-user query yields for the fixed screen name.
        /// </summary>
        public static PageViewerInfo GetPageViewerWindowSize(Session session)
        {
            PageViewerDataAccess dal = new PageViewerDataAccess(session.DataSourceName);
            return dal.GetPageViewerWindowSize(session);
        }


        /// <summary>
        /// Replaces the stored size for this session's workstation and user.
        /// </summary>
        public static void SetPageViewerWindowSize(Session session, long width, long height)
        {
            PageViewerDataAccess dal = new PageViewerDataAccess(session.DataSourceName);
            dal.SetPageViewerWindowSize(session, width, height);
        }
    }
}
