/*
 * Declares the settable itemtypenum, itemtypename and itemtypegroupnum of a document type row.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeDataObject
    {
        long itemtypegroupnum { get; set; }
        string itemtypename { get; set; }
        long itemtypenum { get; set; }
    }
}
