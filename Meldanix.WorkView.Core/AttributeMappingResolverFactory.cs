/*
 * Picks the resolver class that handles a given attribute mapping, creating a new resolver on each
 * call.
 */
using System;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  public class AttributeMappingResolverFactory : IAttributeMappingResolverFactory
  {
    #region IAttributeMappingResolverFactory Members

    public IAttributeMappingResolver GetResolver(IAttributeMapping mapping)
    {
      // The checks run in order, so a mapping that implements more than one of these interfaces
      // gets the first match. Any other mapping type, and null, ends in an ArgumentException.
      if (mapping is IAttributeValueMapping)
      {
        return new AttributeValueMappingResolver();
      }

      if (mapping is IAttributeXPathMapping)
      {
        return new AttributeXPathMappingResolver();
      }

      if (mapping is IAttributeContextMapping)
      {
        return new AttributeContextMappingResolver();
      }

      if (mapping is IAttributeLookupMapping)
      {
        return new AttributeLookupMappingResolver();
      }

      throw new ArgumentException("Invalid AttributeMapping type specified.");
    }

    #endregion
  }
}
