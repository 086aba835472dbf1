/*
 * Identifies a deleted life cycle or queue by name and type.
 */
using Meldanix.Data;

namespace Meldanix.Workflow {
  public interface IWFDeletedItem : ICoreObjectIndexedById {
    string Name { get; }
    WFDeletedItemType ItemType { get; }
  }
}
