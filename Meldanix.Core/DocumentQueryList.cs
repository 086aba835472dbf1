using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Stores a list of document query objects.
    /// </summary>
    public class DocumentQueryList : List<DocumentQuery>
    {
        /// <summary>
        /// Create a new instance of <see cref="DocumentQueryList"/>
        /// </summary>
        public DocumentQueryList()
        {
        }
    }
}
