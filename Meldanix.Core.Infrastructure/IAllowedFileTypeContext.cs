using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides access to a the itemtypexfiletype table, which determines which document types a provided
    /// file type may represent.
    /// </summary>
    public interface IAllowedFileTypeContext
    {
        /// <summary>
        /// Returns every item type to file type pairing with no filter applied.
        /// </summary>
        IEnumerable<itemtypexfiletype> GetAllowedFileTypes();
    }
}
