namespace Meldanix.WorkView
{
    /// <summary>This interface represents a desktop attribute that comes from workview and has special behavior</summary>
    public interface IStockAttribute : IAttribute, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>the stock attribute type</summary>
        StockAttributeID ColumnID { get; }

        /// <summary>Returns true if the flag is set on its strongly type type</summary>
        bool GetFlag(StockAttributeFlags stockFlags);
    }
}
