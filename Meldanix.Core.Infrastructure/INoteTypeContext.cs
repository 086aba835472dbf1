using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// INoteTypeContext. This interface is used to abstract OpenContext's note type data access down to a series of static queries.
    /// </summary>
    public interface INoteTypeContext
    {
        /// <summary>
        /// GetNoteTypes
        /// </summary>
        /// <returns>notetypes</returns>
        IEnumerable<notetype> GetNoteTypes();
    }
}
