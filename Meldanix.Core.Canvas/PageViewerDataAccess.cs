/*
 * Reads and writes the page viewer window size, kept as one userenvscreen row per workstation and
 * user under the fixed name "PageViewerWindowSizeUnity".
 */
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas
{
    public class PageViewerDataAccess : DataAccessBase
    {
        internal PageViewerDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// A static query with three value slots in the order screen name, item number, user
        /// number; the values passed at execution must follow that order.
        /// </summary>
        private static IQuery _getScreenInfoQuery = Select.From<userenvscreen>().
            Where.Column(userenvscreen.Columns.ENVSCRNAME).Equals.Value.
            And.Column (userenvscreen.Columns.ITEMNUM).Equals.Value.
            And.Column (userenvscreen.Columns.USERNUM).Equals.Value.EndQuery;

        internal PageViewerInfo GetPageViewerWindowSize(Session session)
        {
         // The workstation ID fills ITEMNUM and the user ID fills USERNUM, matching the keys
         // SetPageViewerWindowSize writes.
         return _getScreenInfoQuery.ExecuteAs<PageViewerInfo>(NewDataOperation(), "PageViewerWindowSizeUnity", session.WorkstationID.ToString(), session.User.ID.ToString());
        }

        /// <summary>
        /// Deletes any row for this name, workstation and user before inserting the new size, so
        /// that repeated saves replace the stored values.
        /// </summary>
        internal void SetPageViewerWindowSize(Session session, long width, long height)
        {
            WhereClause where = new WhereClause();
            where.Add(userenvscreen.Columns.ENVSCRNAME, "PageViewerWindowSizeUnity");
            where.Add(userenvscreen.Columns.ITEMNUM, session.WorkstationID);
            where.Add(userenvscreen.Columns.USERNUM, session.User.ID);
            DataOperation op = NewDataOperation();
            op.Delete<userenvscreen>(where);
            userenvscreen data = new userenvscreen();
            data.envscrname = "PageViewerWindowSizeUnity";
            data.itemnum = session.WorkstationID;
            data.usernum = session.User.ID;
            data.xlen = width;
            data.ylen = height;
            op.Insert<userenvscreen>(data);
        }
    }
}
