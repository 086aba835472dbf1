/*
 * Declares one parameterless read returning doctypexmerge records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocumentTypeXMergeItemsContext
    {
        IEnumerable<doctypexmerge> GetAllDocumentTypeXMergeItems();
    }
}
