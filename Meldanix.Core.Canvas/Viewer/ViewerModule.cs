using Meldanix.Core;
using static Meldanix.Core.DocumentProperties;

namespace Meldanix.Core.Canvas.Viewer
{
    /// <summary>
    /// Class that holds various module functions for services that are used in Unity Launchers
    /// </summary>
    public class ViewerModule
    {
        private Session _session;
        /// <summary>
        /// Creates an instance of the Viewer module.
        /// </summary>
        /// <param name="session">The session of the user and document server.</param>
        public ViewerModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Retrieves the number of pages in the document.
        /// </summary>
        /// <param name="rendition">The rendition to use to retrieve the page.</param>
        /// <param name="queryParameters">Query parameters used to retrieve the page count.</param>
        /// <returns>The number of pages in the document.</returns>
        public long DeterminePageCount(Rendition rendition, QueryParameters queryParameters)
        {
            var properties = GetDocumentProperties(_session, rendition, QueryFlags.RenderingInfo, queryParameters);
            long pageCount = properties.RenderingInfo.PageCount;
            // Zero or negative page counts are reported as 0. For example, -1 becomes 0.
            return pageCount <= 0 ? 0 : pageCount;
        }
    }
}
