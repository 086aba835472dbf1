using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The members of StockAttributeMaskDefinition that its callers use.
    /// </summary>
    public interface IStockAttributeMaskDefinition : IAttributeMaskDefinition
    {
        long ID { get; }
        string Name { get; }
        string Description { get; }
        string Placeholder { get; }
        String Match { get; }
        long Flags { get; }
    }
}
