namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeDataObject
    {
        string itemtypegroupnum { get; set; }
        string itemtypename { get; set; }
        long itemtypenum { get; set; }
    }
}
