using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Methods for Working with user group file types
    /// </summary>
    public interface IUserGroupFileTypeContext
    {
        /// <summary>
        /// Retrieves all allowed user group's file types from the database.
        /// </summary>
        IEnumerable<usergroupxfiletype> GetAllowedFileTypes();
    }
}
