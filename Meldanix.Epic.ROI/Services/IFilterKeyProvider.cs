/*
 * Supplies the keyword type ID and keyword value pairs used as filters.
 */
using Meldanix.Epic.ROI.Services.Models;
using System.Collections.Generic;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IFilterKeyProvider
    {
        IEnumerable<IFilterKey> GetFilters();
    }
}
