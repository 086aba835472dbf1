/*
 * A named component with a type, a nullable ParentID, a sequence number, a UUID and a slot name.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
  public interface IComponent : ICoreObjectIndexedById
  {
    long ComponentID { get; }

    string Name { get; }

    ComponentType ComponentType { get; }

    long? ParentID { get; }

    long Sequence { get; }

    Guid ComponentUUID { get; }

    string SlotName { get; }

    /// <summary>
    /// Yields the configuration data it refers to as (Type, Id) pairs.
    /// </summary>
    IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity();
  }
}
