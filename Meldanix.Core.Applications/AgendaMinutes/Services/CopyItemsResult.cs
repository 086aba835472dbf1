/*
 * Holds three get-only lists, each created empty, that callers fill with item ID links,
 * item-document links and section ID links.
 */
using Meldanix.Applications.Minutes.Common;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class CopyItemsResult
    {
        public List<IdLink> ItemIdLinks { get; } = new ();
        public List<ItemDocumentLink> ItemDocumentLinks { get; } = new ();
        public List<IdLink> SectionIdLinks { get; } = new();
    }
}
