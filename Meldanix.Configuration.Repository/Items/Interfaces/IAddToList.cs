/*
 * Exposes add-to-list settings: a read-only repository and filter ID, settable context class,
 * attribute and filter IDs, and an AllowAddToList flag.
 */
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IAddToList
    {
        Repository Repository { get; }

        ItemID FilterId { get; }

        ItemID ContextClassID { get; set; }

        ItemID SourceAttributeID { get; set; }

        ItemID LinkedAttributeID { get; set; }

        ItemID AddToListFilterID { get; set; }

        bool AllowAddToList { get; set; }
    }
}
