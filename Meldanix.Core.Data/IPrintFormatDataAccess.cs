/*
 * Returns print formats, and per-user format access as AggregateDataObject rows from the
 * StaticQuery namespace.
 */
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Data {
    public interface IPrintFormatDataAccess {
        PrintFormatList GetPrintFormats();

        IEnumerable<AggregateDataObject> GetPrintFormatAccessForUser(long userID);
    }
}
