/*
 * Declares reading all filetype records or a single one by ID.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IFileTypeContext
    {
        IEnumerable<filetype> GetFileTypes();
        filetype GetFileType(long id);
    }
}
