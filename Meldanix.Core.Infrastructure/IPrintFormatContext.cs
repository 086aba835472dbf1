using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IPrintFormatContext. This interface is used to abstract OpenContext's Print Format data access down to a series of static queries.
    /// </summary>
    public interface IPrintFormatContext
    {
        /// <summary>
        /// Returns every print format with no user filter; the user form returns access rows
        /// instead.
        /// </summary>
        IEnumerable<printformat> GetPrintFormats();
        /// <summary>
        /// Returns the print format access rows joined for the user.
        /// </summary>
        IEnumerable<AggregateDataObject> GetPrintFormatAccessForUser(long userID);
    }
}
