/*
 * Association settings: source and linked attribute IDs, a context class, an add-to-list filter,
 * and flags for add-to-list, detach, parent constraint and same-class association. Only FilterId
 * and Repository are read-only.
 */
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IAssociationInfo
    {
        bool AllowAddToList { get; set; }

        bool AllowDetach { get; set; }

        ItemID AddToListFilterID { get; set; }

        ItemID ContextClassID { get; set; }

        ItemID FilterId { get; }

        Repository Repository { get; }

        bool ConstrainToParent { get; set; }

        bool IsSameClassAssociation { get; set; }

        ItemID LinkedAttributeID { get; set; }

        ItemID SourceAttributeID { get; set; }
    }
}
