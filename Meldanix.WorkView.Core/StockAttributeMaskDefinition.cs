/*
 * Holds the properties of a stock attribute mask, with the values set once in the constructor.
 */
using System;

namespace Meldanix.WorkView.Core
{
  public class StockAttributeMaskDefinition : IStockAttributeMaskDefinition
  {
    /// <summary>
    /// Placeholder comes before match in the parameter list.
    /// </summary>
    public StockAttributeMaskDefinition(long id, string name, string description, string placeholder, String match, long flags)
    {
      ID = id;
      Name = name;
      Description = description;
      Match = match;
      Placeholder = placeholder;
      Flags = flags;
    }

    /// <summary>
    /// Leaves every property at its default, 0 or null, and the private setters allow no later
    /// change from outside.
    /// </summary>
    public StockAttributeMaskDefinition()
    {
    }

    public long ID { get; private set; }
    public string Name { get; private set; }
    public string Description { get; private set; }
    public string Placeholder { get; private set; }
    public String Match { get; private set; }
    public long Flags { get; private set; }
  }
}
