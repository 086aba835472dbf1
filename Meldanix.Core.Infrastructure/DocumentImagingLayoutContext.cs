using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System.Linq;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// This class handles all interactions with the database.
    /// </summary>
    public class DocumentImagingLayoutContext : IDocumentImagingLayoutContext
    {
        // Holds the database context.
        private DatabaseContext _context;

        #region Factory Methods

        /// <summary>
        /// Makes a user layout context using the data source name.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source for selecting a direct entry connection.</param>
        /// <returns>A new document type layout.</returns>
        public static IDocumentImagingLayoutContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Makes a DB context using the data context and the gets the DB context thats already connected.
        /// </summary>
        /// <param name="context">Context to be used.</param>
        /// <returns>A new document imaging layout.</returns>
        public static IDocumentImagingLayoutContext Create(DatabaseContext context)
        {
            return new DocumentImagingLayoutContext(context);
        }

        /// <summary>
        /// Internal Constructor.
        /// </summary>
        /// <param name="context">The connection to the database.</param>
        internal DocumentImagingLayoutContext(DatabaseContext context)
        {
            _context = context;
        }
        #endregion

        /// <summary>
        /// Get the selected layout for the usernum and layoutcontextnum
        /// </summary>
        /// <param name="userNum">The Id of the user</param>
        /// <param name="layoutContextNum">The id of layoutcontextnum</param>
        /// <returns>The first matching row, or null if there is none</returns>
        public AggregateDataObject GetSelectedLayoutByContext(long userNum, long layoutContextNum)
        {
            // Returns null rather than throwing when the user has no saved layout for this
            // context.
            return _context.Execute(getSelectedLayoutByQuery, userNum, layoutContextNum).FirstOrDefault();
        }

        /// <summary>
        /// Checks if principalId and layoutContextType exists in the database
        /// </summary>
        /// <param name="unityImgLayouts">The Id of the user and layoutcontextnum</param>
        /// <returns>A boolean if the provided params exists or not</returns>
        public bool ExistSelectedLayout(unityimglayouts unityImgLayouts)
        {
            // Counts rows for the user and context type pair; any count above zero means a layout
            // is already stored, so the caller should update rather than insert.
            long value = _context.ExecuteCount(getRowSelectedLayoutByQuery, unityImgLayouts.usernum, unityImgLayouts.contexttype);
            return ((value > 0) ? true : false);
        }

        /// <summary>
        /// Update the selected layout based on the provided parameters
        /// </summary>
        /// <param name="unityImgLayouts">The Id of the user, the contexttype, and layoutnum</param>
        /// <returns>A boolean if the selected layout was updated or not</returns>
        public bool UpdatedSelectedLayout(unityimglayouts unityImgLayouts)
        {
            // The query is built on each call because the SET part takes its values from this data
            // object. The two trailing placeholders restrict the write to the matching user and
            // context type.
            IModifierQuery setSelectedLayoutQuery =
                Update<unityimglayouts>.Set.DataObject(unityImgLayouts)
                    .Where.Column(unityimglayouts.Columns.USERNUM).Equals.Value.And
                    .Column(unityimglayouts.Columns.CONTEXTTYPE).Equals.Value.EndQuery;
            long queryResult;
            // Zero rows affected means no row existed for this pair, which is reported as false so
            // the caller can fall back to an insert.
            queryResult = _context.Execute(setSelectedLayoutQuery, unityImgLayouts.usernum, unityImgLayouts.contexttype);
            return ((queryResult > 0) ? true : false);
        }

        /// <summary>
        /// Inserts the selected layout based on the provided parameter
        /// </summary>
        /// <param name="unityImgLayouts">The data object containing the usernum, contexttype, and layoutnum</param>
        /// <returns>A boolean if the insert was successful or not</returns>
        public bool InsertedSelectedLayout(unityimglayouts unityImgLayouts)
        {
            // A plain insert; callers check ExistSelectedLayout first so that a second row for the
            // same pair is not added.
            return _context.Insert(unityImgLayouts);
        }

        private static IQuery
            getSelectedLayoutByQuery =
            Select.From<unityimglayouts>().Where.Column(unityimglayouts.Columns.USERNUM).Equals.Value
                  .And.Column(unityimglayouts.Columns.CONTEXTTYPE).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Only the user column is selected because this query is used just for counting matches.
        /// </summary>
        private static IQuery
            getRowSelectedLayoutByQuery =
            Select.Columns(unityimglayouts.Columns.USERNUM).From<unityimglayouts>().Where.Column(unityimglayouts.Columns.USERNUM).Equals.Value
                  .And.Column(unityimglayouts.Columns.CONTEXTTYPE).Equals.Value
                  .EndQuery;

    }
}
