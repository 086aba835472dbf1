/*
 * Declares the settable itemtypegroupnum and itemtypegroupname of a document type group row.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeGroupDataObject
    {
        string itemtypegroupname { get; set; }
        long itemtypegroupnum { get; set; }
    }
}
