/*
 * Declares one parameterless read returning foldnotetempl records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IFolderNoteTypeContext
    {
        IEnumerable<foldnotetempl> GetFolderNoteTypes();
    }
}
